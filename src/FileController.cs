/*
 * Saves game state by serializing an object with BinaryFormatter, encoding the bytes as Base64
 * text and storing that text under one PlayerPrefs key; loading runs the same chain in reverse.
 * The static generic Save and Load do the conversion. The instance save and load fix the key and
 * the SaveData type, and save also flushes PlayerPrefs to disk. On load, a nested binder limits
 * the types the stream may name to the requested type and a few plain value types.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;

/// <summary>
/// ファイル操作
/// </summary>
public class FileController
  : MonoBehaviour {

  /// <summary>
  /// serializableObject に指定したオブジェクトを、prefKey に対応した PlayerPrefs にセーブします。
  /// </summary>
  /// <param name="prefKey">PlayerPrefs に対応するキー</param>
  /// <param name="serializableObject">セーブするオブジェクト</param>
  public static bool Save<T> (string prefKey, T serializableObject) {
    // 保存先
    var stream = new MemoryStream();

    // Binaryにしてセーブ
    var formatter = new BinaryFormatter();
    // Serialize needs T and every object it references to be marked serializable; otherwise it
    // throws before anything is stored.
    formatter.Serialize(stream, serializableObject);
    // PlayerPrefs only holds strings, so the raw bytes are turned into Base64 text first.
    string saveString = Convert.ToBase64String(stream.ToArray());

    // PlayerPrefsセーブ
    try{
      // SetString can throw PlayerPrefsException when the storage limit is passed; that case
      // returns false instead of propagating.
      PlayerPrefs.SetString(prefKey, saveString);
    }catch(PlayerPrefsException pe){
      // 制限超えた
      return false;
    }

    return true;
  }

  /// <summary>
  /// prefKey に対応する値から、型T のオブジェクトを読み出します。
  /// </summary>
  /// <param name="prefKey">PlayerPrefs に対応するキー</param>
  public static T Load<T> (string prefKey) {
    // A missing key gives default(T), which is null for a class such as SaveData, so callers can
    // tell that nothing was ever saved.
    if (!PlayerPrefs.HasKey(prefKey)) {
      return default(T);
    }
    var bf = new BinaryFormatter();
    // The binder is consulted before each object is created, so a stream naming any other type
    // fails with SerializationException.
    bf.Binder = new SaveDataBinder(typeof(T));
    string base64String = PlayerPrefs.GetString(prefKey);

    var ms = new MemoryStream(Convert.FromBase64String(base64String));
    // Base64 or format errors from this chain are not caught here and reach the caller.
    return (T)bf.Deserialize(ms);
  }


  public void save(SaveData data){
    Save<SaveData>(Constant.SAVE_DATA_STR, data);

    // PlayerPrefs.Save writes pending prefs to disk now rather than waiting for a normal quit.
    PlayerPrefs.Save();
  }

  public SaveData load(){
    return Load<SaveData>(Constant.SAVE_DATA_STR);
  }

  /// <summary>
  /// 読み出す型をセーブデータの型と基本型に限定します。
  /// </summary>
  private sealed class SaveDataBinder : SerializationBinder {
    private readonly Type allowedType;

    public SaveDataBinder(Type allowedType){
      this.allowedType = allowedType;
    }

    /// <summary>
    /// An exact full-name match returns allowedType. Otherwise only primitives, DateTime, string
    /// and arrays of primitives resolve: "System.Int32[]" passes, and any other class throws.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName){
      if (typeName == allowedType.FullName) {
        return allowedType;
      }
      Type type = Type.GetType(typeName);
      if (type != null && (type.IsPrimitive || type == typeof(DateTime) || type == typeof(string)
          || (type.IsArray && type.GetElementType().IsPrimitive))) {
        return type;
      }
      throw new SerializationException(typeName);
    }
  }

}
