/*
 * Does the engine's part that the scene files would: builds the scenes "Splash" and "GameMain" and
 * the prefabs in code, with the names, tags and wiring that the scripts look up
 * (../shared/SCENE.md), and registers both scenes with the stand-in engine. The data assets are
 * read from Data/*.json; sprites are placeholders from Resources/ and clips are blank.
 */
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder first creates objects with Obj and then fills in the components' fields. Prefab
/// builders end with Prefab. The windows and list items that a prefab refers to are separate root
/// objects, made into prefabs of their own, rather than children of it.
/// </summary>
public static class GameScenes
{
    /// <summary>
    /// This only passes the two builders on as delegates and builds nothing itself. GameHost.Start
    /// calls it after Engine.Reset and before loading "Splash".
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Splash", BuildSplash);
        Engine.RegisterScene("GameMain", BuildGameMain);
    }

    // ---- building blocks ----

    private static GameObject Obj(string name, Transform parent = null, string tag = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        // A null tag leaves the object with its default tag.
        if (tag != null) go.tag = tag;
        // The parent is set with worldPositionStays false and the position is then set as
        // localPosition, so x and y are relative to the parent and z is always 0. For example,
        // chara_1 at x = -120 sits 120 left of the message window's origin.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Returns the same object so it can wrap an Obj call inline. Anything parented under it is
    /// inactive in the hierarchy too, so GameObject.Find, and with it GameHost's show and click,
    /// skips it until it is activated.
    /// </summary>
    private static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Makes a new child object carrying only a Text and returns the component, so callers can
    /// store it straight into Text fields.
    /// </summary>
    private static Text Label(string name, Transform parent) { return Obj(name, parent).AddComponent<Text>(); }

    private static Image Picture(GameObject go, string sprite = null)
    {
        Image image = go.AddComponent<Image>();
        // With no sprite name the Image keeps no sprite, and GameHost's show prints none for it. A
        // name that matches no file under Resources gives null from this engine's Resources.Load.
        if (sprite != null) image.sprite = Resources.Load<Sprite>(sprite);
        return image;
    }

    private static GameObject Prefab(GameObject go)
    {
        // Returns the same object after Engine.MakePrefab so a builder can end with return
        // Prefab(go). The builders call it after the object's children and fields are set up.
        Engine.MakePrefab(go);
        return go;
    }

    private static T Data<T>(string file)
    {
        // The path is relative to the folder of the binaries, not the working directory, and a
        // missing file throws from File.ReadAllText.
        string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file));
        // IncludeFields makes the serializer fill public fields as well as properties from the
        // JSON.
        return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    // ---- Splash ----

    private static void BuildSplash()
    {
        // One object carries both GameData and FileController under the tag "GameData".
        GameObject gameData = Obj("GameData", tag: "GameData");
        gameData.AddComponent<GameData>();
        gameData.AddComponent<FileController>();

        SoundManager sound = Obj("SoundManager", tag: "SoundManager").AddComponent<SoundManager>();
        sound.BGM = new[] { new AudioClip("main", 60f) };
        sound.SE = new[] { new AudioClip("button", 0.5f) };
        sound.Voice = new AudioClip[0];

        GameObject splash = Obj("Splash");
        GameObject logo = Obj("Logo", splash.transform);
        // Logo gets an Image with no sprite, and SplashManger receives the object itself, not the
        // Image.
        Picture(logo);
        splash.AddComponent<SplashManger>().logo = logo;
    }

    // ---- GameMain ----

    private static void BuildGameMain()
    {
        // All three data files are read before any object of this scene is created, so a missing
        // or malformed file stops the build before anything is made. Each call reads the files
        // anew.
        ItemData itemData = Data<ItemData>("ItemData.json");
        StoryData storyData = Data<StoryData>("StoryData.json");
        SpritItemData spritData = Data<SpritItemData>("SpritItemData.json");

        // Tagged "MainCamera" because Camera.main finds the camera by that tag.
        Obj("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        Obj("GoogleAnalytics").AddComponent<GoogleAnalytics>();
        GameManager gameManager = Obj("GameManager", tag: "GameManager").AddComponent<GameManager>();
        UIManager ui = Obj("UI", tag: "UI").AddComponent<UIManager>();
        ui.syatikuTime = Label("SyatikuTime", ui.transform);

        TapManager tap = Obj("Tap", tag: "Tap").AddComponent<TapManager>();
        // TapBtn is nested inside TapPlace, which is inside Tap, and only TapBtn gets a Button.
        Obj("TapBtn", Obj("TapPlace", tap.transform, "TapPlace").transform, "TapBtn").AddComponent<Button>();
        GameObject pointPlace = Obj("PointPlace", tap.transform, "PointPlace");
        tap.pointPlace = pointPlace.transform;
        tap.syatikuPTxt = Label("SyatikuPtxt", pointPlace.transform);
        GameObject gage = Obj("SyatikuGage", tap.transform);
        tap.syatikuGageObj = gage.AddComponent<Slider>();
        // Only the maximum is set, to 100.
        tap.syatikuGageObj.maxValue = 100;
        tap.fillNormal = Resources.Load<Sprite>("ui/gage_normal");
        tap.fillFever = Resources.Load<Sprite>("ui/gage_fever");
        tap.fillImg = Picture(Obj("Fill", gage.transform));
        // The Fill image starts with the normal sprite, and both gauge sprites are kept on
        // TapManager.
        tap.fillImg.sprite = tap.fillNormal;
        // These are two prefabs built the same way, differing only in the name of their root.
        tap.pointObj = PointPrefab("Point");
        tap.pointObj_auto = PointPrefab("PointAuto");

        // Chara is a root object at (-168.6, 204), and its own Image is the character picture.
        GameObject chara = Obj("Chara", null, "Chara", -168.6f, 204f);
        chara.AddComponent<CharactorManager>().charaImg = Picture(chara);

        // Seven (x, y) rows, where row i places Mob i; for example, Mob3 goes to (-162, 307). The
        // loop bound, the number of rows and the length of gameManager.mob are all 7 and must
        // change together.
        float[,] seats = { { -68, 211 }, { 80, 211 }, { 171, 211 }, { -162, 307 }, { -68, 307 }, { 80, 307 }, { 171, 307 } };
        gameManager.mob = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            GameObject mob = Obj("Mob" + i, null, "Mob", seats[i, 0], seats[i, 1]);
            MobManager mobManager = mob.AddComponent<MobManager>();
            mobManager.charaImg = Picture(mob);
            // The out argument writes the bubble's Text straight into the manager's fukidasiText
            // field.
            mobManager.fukidasi = Bubble(mob.transform, out mobManager.fukidasiText);
            gameManager.mob[i] = mob;
        }

        FukidasiManager fukidasi = Obj("FukidasiPlace").AddComponent<FukidasiManager>();
        fukidasi.fukidasi = Bubble(fukidasi.transform, out fukidasi.fukidasiText);

        // The StoryManager's object is tagged "StoryEnd", not "Story"; the "Story" tag belongs to
        // the root of the story prefab.
        StoryManager story = Obj("StoryPlace", tag: "StoryEnd").AddComponent<StoryManager>();
        Transform syachoPlace = Obj("SyachoPlace").transform;
        Transform homePlace = Obj("HomePlace").transform;
        // PopupPlace's transform is handed to both GameManager and UIManager.
        GameObject popupPlace = Obj("PopupPlace", tag: "Popup");

        // Item starts at (0, -500), and its ItemPlace child becomes ItemManager's itemPlace.
        GameObject item = Obj("Item", null, "Item", 0, -500);
        ItemManager itemManager = item.AddComponent<ItemManager>();
        itemManager.itemData = itemData;
        itemManager.itemPlace = Obj("ItemPlace", item.transform).transform;
        itemManager.SystikuItemPref = SyatikuItemPrefab();

        // All eight status labels are children of Status.
        StatusManager status = Obj("Status").AddComponent<StatusManager>();
        status.totalSyatikuP = Label("TotalSyatikuP", status.transform);
        status.syatikuP = Label("SyatikuP", status.transform);
        status.autoSyatikuP = Label("AutoSyatikuP", status.transform);
        status.tapSyatikuP = Label("TapSyatikuP", status.transform);
        status.tapCount = Label("TapCount", status.transform);
        status.playTime = Label("PlayTime", status.transform);
        status.splitNum = Label("SplitNum", status.transform);
        status.splitCount = Label("SplitCount", status.transform);

        Obj("MovieInterstitial", tag: "MovieInterstitial").AddComponent<MovieInterstitialManager>();
        Obj("AdfurikunMovieInterstitialUtility").AddComponent<AdfurikunMovieInterstitialUtility>();
        Obj("MovieReward", tag: "MovieReward").AddComponent<MovieRewardManager>();
        Obj("AdfurikunMovieRewardUtility").AddComponent<AdfurikunMovieRewardUtility>();

        // Prefabs
        story.storyData = storyData;
        // This StoryManager, the prologue prefab and ReplayStoryManager all get the same
        // deserialized StoryData object.
        story.storyPref = StoryPrefab();
        story.clearWindow = Prefab(Window<ClearWindow>("ClearWindow"));
        story.reviewWindowPerf = Prefab(Window<ReviewWindow>("ReviewWindow"));

        gameManager.storyProloguePref = ProloguePrefab(storyData);
        // storyPlace is given the StoryPlace object itself, while syachoPlace, homePlace and
        // popupPlace are given transforms.
        gameManager.storyPlace = story.gameObject;
        gameManager.syachoObj = SyachoPrefab();
        gameManager.syachoPlace = syachoPlace;
        gameManager.homePref = HomePrefab();
        gameManager.homePlace = homePlace;
        gameManager.bonusPref = BonusPrefab();
        gameManager.popupPlace = popupPlace.transform;
        // Like ClearWindow and ReviewWindow, this window is a bare root object holding one
        // component.
        gameManager.exitWindow = Prefab(Window<ExitWindow>("ExitWindow"));

        // UIManager gets the Item object itself, not its ItemManager.
        ui.itemObj = item;
        ui.popupPlace = popupPlace.transform;
        ui.replayStoryPref = ReplayStoryPrefab(storyData);
        ui.syatikuSpritPref = SyatikuSpritPrefab(spritData);
        ui.settingsPref = SettingsPrefab();
    }

    private static GameObject Window<T>(string name) where T : MonoBehaviour, new()
    {
        // Makes a root object holding only T. Callers add labels to it before making it a prefab.
        GameObject go = Obj(name);
        go.AddComponent<T>();
        return go;
    }

    // An inactive speech bubble with its text inside.
    private static GameObject Bubble(Transform parent, out Text text, string name = "Fukidasi")
    {
        // Bubbles start inactive, and every bubble's text child is named FukidasiText whatever the
        // bubble's own name. The name parameter only tells the three home bubbles apart.
        GameObject bubble = Inactive(Obj(name, parent));
        text = Label("FukidasiText", bubble.transform);
        return bubble;
    }

    private static GameObject PointPrefab(string name)
    {
        GameObject go = Obj(name);
        // PointObj's text is a child named PointTxt.
        go.AddComponent<PointObj>().pointTxt = Label("PointTxt", go.transform);
        return Prefab(go);
    }

    private static StoryTypeWriter MessageWindow(GameObject story, Transform parent)
    {
        GameObject window = Obj("MessageWindow", parent);
        StoryTypeWriter writer = window.AddComponent<StoryTypeWriter>();
        // story links the writer back to the object that owns it. Prologue passes its own root,
        // and StoryPrefab passes the Story root even though the window sits under StoryGroup.
        writer.story = story;
        writer.stringTime = 0.05f;
        writer.nameTxt = Label("Name", window.transform);
        writer.text = Label("Text", window.transform);
        writer.msgArrow = Obj("Arrow", window.transform);
        Picture(writer.msgArrow);
        // The two character slots are tagged, sit at x = -120 and x = 120 within the window, and
        // start inactive with empty Images, as Flash and Fade below do.
        writer.chara_1 = Inactive(Obj("chara_1", window.transform, "chara_1", -120));
        writer.chara_2 = Inactive(Obj("chara_2", window.transform, "chara_2", 120));
        Picture(writer.chara_1);
        Picture(writer.chara_2);
        writer.flash = Inactive(Obj("Flash", window.transform));
        writer.flashImg = Picture(writer.flash);
        writer.fade = Inactive(Obj("Fade", window.transform));
        writer.fadeImg = Picture(writer.fade);
        return writer;
    }

    private static GameObject ProloguePrefab(StoryData storyData)
    {
        GameObject go = Obj("Prologue");
        StoryManager manager = go.AddComponent<StoryManager>();
        manager.storyData = storyData;
        // tapNext is the message window object, which stays active in the prologue.
        manager.tapNext = MessageWindow(go, go.transform).gameObject;
        return Prefab(go);
    }

    private static GameObject StoryPrefab()
    {
        GameObject go = Obj("Story", tag: "Story");
        // Here the message window is made inactive inside StoryGroup, unlike the prologue's.
        Inactive(MessageWindow(go, Obj("StoryGroup", go.transform).transform).gameObject);
        return Prefab(go);
    }

    private static GameObject SyachoPrefab()
    {
        // Syacho is placed at (0, 300) and tagged "Syacho".
        GameObject go = Obj("Syacho", null, "Syacho", 0, 300);
        SyachoManager syacho = go.AddComponent<SyachoManager>();
        syacho.charaImg = Picture(go);
        syacho.fukidasi = Bubble(go.transform, out syacho.fukidasiText);
        // The tutorial and the two reward windows are separate root prefabs referenced from
        // SyachoManager. Both reward windows name their label RewardTxt.
        syacho.syachoTutoOref = Prefab(Window<SyachoTutoManager>("SyachoTuto"));
        GameObject reward = Window<SyachoReward>("SyachoReward");
        reward.GetComponent<SyachoReward>().syatikuPTxt = Label("RewardTxt", reward.transform);
        syacho.syachoReward = Prefab(reward);
        GameObject movie = Window<SyachoMovieReward>("SyachoMovieReward");
        movie.GetComponent<SyachoMovieReward>().syatikuPTxt = Label("RewardTxt", movie.transform);
        movie.GetComponent<SyachoMovieReward>().syatikuSpritTxt = Label("SpritTxt", movie.transform);
        syacho.syachoMovieReward = Prefab(movie);
        return Prefab(go);
    }

    private static GameObject HomePrefab()
    {
        // Home sits at x = -480 with no tag, and HomeManager and HomeFukidasiManager share its
        // root.
        GameObject go = Obj("Home", null, null, -480);
        HomeManager home = go.AddComponent<HomeManager>();
        home.homeBg = Picture(Obj("HomeBg", go.transform));
        home.musume = Obj("Musume", go.transform);
        home.tuma = Obj("Tuma", go.transform);
        home.chara = Obj("HomeChara", go.transform);
        Picture(home.musume);
        Picture(home.tuma);
        Picture(home.chara);
        home.home = Obj("HomeTap", go.transform).transform;
        HomeFukidasiManager bubbles = go.AddComponent<HomeFukidasiManager>();
        bubbles.fukidasiMusume = Bubble(go.transform, out bubbles.fukidasiMusumeTxt, "FukidasiMusume");
        bubbles.fukidasiTuma = Bubble(go.transform, out bubbles.fukidasiTumaTxt, "FukidasiTuma");
        bubbles.fukidasiChara = Bubble(go.transform, out bubbles.fukidasiCharaTxt, "FukidasiChara");
        return Prefab(go);
    }

    private static GameObject BonusPrefab()
    {
        GameObject go = Obj("Bonus");
        BonusManager bonus = go.AddComponent<BonusManager>();
        // The bonus window starts inactive and holds the bonus label.
        bonus.bunusObj = Inactive(Obj("BonusWindow", go.transform));
        bonus.bonusSytikuPText = Label("BonusTxt", bonus.bunusObj.transform);
        return Prefab(go);
    }

    private static GameObject SyatikuItemPrefab()
    {
        // The item prefab's root carries the tag "SyatikuItem".
        GameObject go = Obj("SyatikuItem", tag: "SyatikuItem");
        Item item = go.AddComponent<Item>();
        item.itemName = Label("ItemName", go.transform);
        item.itemLv = Label("ItemLv", go.transform);
        item.itemMessage = Label("ItemMessage", go.transform);
        item.buySyatikuPoint = Label("BuySyatikuPoint", go.transform);
        item.syatikuPointPerSec = Label("SyatikuPointPerSec", go.transform);
        // totalSyatikuPerSec keeps the label's GameObject, not its Text.
        item.totalSyatikuPerSec = Label("TotalSyatikuPerSec", go.transform).gameObject;
        // BuyBtn is a direct child holding the Button. GameHost's click looks there when the item
        // has no Button of its own, so when BuyBtn's Button is disabled, click prints that the
        // item is off.
        item.BuyBtn = Obj("BuyBtn", go.transform);
        item.BuyBtn.AddComponent<Button>();
        Picture(item.BuyBtn);
        // Both button sprites are kept on the Item, and BuyBtn's Image starts without a sprite.
        item.enableImg = Resources.Load<Sprite>("ui/button_on");
        item.disableImg = Resources.Load<Sprite>("ui/button_off");
        return Prefab(go);
    }

    private static GameObject ReplayStoryPrefab(StoryData storyData)
    {
        GameObject go = Obj("ReplayStory");
        ReplayStoryManager manager = go.AddComponent<ReplayStoryManager>();
        manager.storyData = storyData;
        manager.itemPlace = Obj("ReplayStoryGroup", go.transform).transform;
        // StoryItem is a separate root, not a child of ReplayStoryGroup. Its item field points
        // back to its own object, and it has both an Image and a Button on itself.
        GameObject storyItem = Obj("StoryItem");
        ReplayStoryItem replayItem = storyItem.AddComponent<ReplayStoryItem>();
        replayItem.storyName = Label("StoryName", storyItem.transform);
        replayItem.item = storyItem;
        Picture(storyItem);
        storyItem.AddComponent<Button>();
        manager.replayStoryItem = Prefab(storyItem);
        return Prefab(go);
    }

    private static GameObject SyatikuSpritPrefab(SpritItemData spritData)
    {
        GameObject go = Obj("SyatikuSprit");
        SyatikuSpritManager manager = go.AddComponent<SyatikuSpritManager>();
        manager.title = Label("Title", go.transform);
        manager.discription_1 = Label("Discription", go.transform);
        manager.spritData = spritData;
        GameObject scroll = Obj("Scroll", go.transform);
        manager.scrollPlace = (RectTransform)scroll.transform;
        manager.itemPlace = Obj("SpritItemPlace", scroll.transform).transform;

        // The buy confirmation is built first but is made a prefab only when assigned to
        // buyConfirm. It hangs off each SpritItem rather than off the manager.
        GameObject confirm = Window<SpritBuyConfirm>("SpritBuyConfirm");
        confirm.GetComponent<SpritBuyConfirm>().discription = Label("Discription", confirm.transform);
        // SpritItem's Button and Image sit on its BuyBtn child, and SpritItem keeps references to
        // them; SyatikuItem's Item keeps the BuyBtn object instead.
        GameObject spritItem = Obj("SpritItem", tag: "SpritItem");
        SpritItem item = spritItem.AddComponent<SpritItem>();
        item.itemName = Label("ItemName", spritItem.transform);
        item.itemPrice = Label("ItemPrice", spritItem.transform);
        GameObject buyBtn = Obj("BuyBtn", spritItem.transform);
        item.buyBtn = buyBtn.AddComponent<Button>();
        item.buttonImg = Picture(buyBtn);
        item.enableImg = Resources.Load<Sprite>("ui/button_on");
        item.disableImg = Resources.Load<Sprite>("ui/button_off");
        item.buyConfirm = Prefab(confirm);
        manager.spritItem = Prefab(spritItem);

        // ResetConfirm's spritNumTxt label is a child named SpritNum.
        GameObject reset = Window<ResetConfirm>("ResetConfirm");
        reset.GetComponent<ResetConfirm>().spritNumTxt = Label("SpritNum", reset.transform);
        manager.resetConfirm = Prefab(reset);
        return Prefab(go);
    }

    private static GameObject SettingsPrefab()
    {
        GameObject go = Obj("Settings");
        SettingsManager settings = go.AddComponent<SettingsManager>();
        // Index 0 is the "on" sprite and index 1 the "off" sprite, and a missing file leaves null
        // in that slot.
        settings.soundSprite = new[] { Resources.Load<Sprite>("ui/sound_on"), Resources.Load<Sprite>("ui/sound_off") };
        settings.soundImg = Picture(Obj("SoundBtn", go.transform));
        // CreditWindow is a separate prefab reached from SettingsManager.
        settings.creditWindow = Prefab(Window<CreditWindow>("CreditWindow"));
        return Prefab(go);
    }
}
