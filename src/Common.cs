/*
 * Formats a point count for display by dividing by the largest power of 1000 it reaches, printing
 * two decimals and appending a suffix. The suffixes are K and M for the first two steps, then a
 * through z for exponents 3 to 28. Values under 1000 are printed with plain ToString. The method
 * is static, so no instance is needed.
 */
using UnityEngine;
using System;

public class Common : MonoBehaviour
{
		/// <summary>
		/// Every threshold and divisor is a power of this value, so changing it rescales all
		/// suffixes at once.
		/// </summary>
		private static double baseDivided = 1000;//10進数の時は1000倍 2の10乗なら2進数

		public static string ConvSyatikuP (double num)
		{
				string numStr;

				// The tests run from the largest exponent down, so the first match is the largest
				// suffix not above num. For example, 1234567 fails every test until 1000^2 and
				// becomes 1.23M. Anything at or above 1000^28 uses z, so the number before it can
				// exceed 999.99.
				if (num >= Math.Pow (baseDivided, 28)) {
						numStr = (num / Math.Pow (baseDivided, 28)).ToString ("f2") + "z";
				} else if (num >= Math.Pow (baseDivided, 27)) {
						numStr = (num / Math.Pow (baseDivided, 27)).ToString ("f2") + "y";
				} else if (num >= Math.Pow (baseDivided, 26)) {
						numStr = (num / Math.Pow (baseDivided, 26)).ToString ("f2") + "x";
				} else if (num >= Math.Pow (baseDivided, 25)) {
						numStr = (num / Math.Pow (baseDivided, 25)).ToString ("f2") + "w";
				} else if (num >= Math.Pow (baseDivided, 24)) {
						numStr = (num / Math.Pow (baseDivided, 24)).ToString ("f2") + "v";
				} else if (num >= Math.Pow (baseDivided, 23)) {
						numStr = (num / Math.Pow (baseDivided, 23)).ToString ("f2") + "u";
				} else if (num >= Math.Pow (baseDivided, 22)) {
						numStr = (num / Math.Pow (baseDivided, 22)).ToString ("f2") + "t";
				} else if (num >= Math.Pow (baseDivided, 21)) {
						numStr = (num / Math.Pow (baseDivided, 21)).ToString ("f2") + "s";
				} else if (num >= Math.Pow (baseDivided, 20)) {
						numStr = (num / Math.Pow (baseDivided, 20)).ToString ("f2") + "r";
				} else if (num >= Math.Pow (baseDivided, 19)) {
						numStr = (num / Math.Pow (baseDivided, 19)).ToString ("f2") + "q";
				} else if (num >= Math.Pow (baseDivided, 18)) {
						numStr = (num / Math.Pow (baseDivided, 18)).ToString ("f2") + "p";
				} else if (num >= Math.Pow (baseDivided, 17)) {
						numStr = (num / Math.Pow (baseDivided, 17)).ToString ("f2") + "o";
				} else if (num >= Math.Pow (baseDivided, 16)) {
						numStr = (num / Math.Pow (baseDivided, 16)).ToString ("f2") + "n";
				} else if (num >= Math.Pow (baseDivided, 15)) {
						numStr = (num / Math.Pow (baseDivided, 15)).ToString ("f2") + "m";
				} else if (num >= Math.Pow (baseDivided, 14)) {
						numStr = (num / Math.Pow (baseDivided, 14)).ToString ("f2") + "l";
				} else if (num >= Math.Pow (baseDivided, 13)) {
						numStr = (num / Math.Pow (baseDivided, 13)).ToString ("f2") + "k";
				} else if (num >= Math.Pow (baseDivided, 12)) {
						numStr = (num / Math.Pow (baseDivided, 12)).ToString ("f2") + "j";
				} else if (num >= Math.Pow (baseDivided, 11)) {
						numStr = (num / Math.Pow (baseDivided, 11)).ToString ("f2") + "i";
				} else if (num >= Math.Pow (baseDivided, 10)) {
						numStr = (num / Math.Pow (baseDivided, 10)).ToString ("f2") + "h";
				} else if (num >= Math.Pow (baseDivided, 9)) {
						numStr = (num / Math.Pow (baseDivided, 9)).ToString ("f2") + "g";
				} else if (num >= Math.Pow (baseDivided, 8)) {
						numStr = (num / Math.Pow (baseDivided, 8)).ToString ("f2") + "f";
				} else if (num >= Math.Pow (baseDivided, 7)) {
						numStr = (num / Math.Pow (baseDivided, 7)).ToString ("f2") + "e";
				} else if (num >= Math.Pow (baseDivided, 6)) {
						numStr = (num / Math.Pow (baseDivided, 6)).ToString ("f2") + "d";
				} else if (num >= Math.Pow (baseDivided, 5)) {
						numStr = (num / Math.Pow (baseDivided, 5)).ToString ("f2") + "c";
				} else if (num >= Math.Pow (baseDivided, 4)) {
						numStr = (num / Math.Pow (baseDivided, 4)).ToString ("f2") + "b";
				} else if (num >= Math.Pow (baseDivided, 3)) {
						numStr = (num / Math.Pow (baseDivided, 3)).ToString ("f2") + "a";
				} else if (num >= Math.Pow (baseDivided, 2)) {
						numStr = (num / Math.Pow (baseDivided, 2)).ToString ("f2") + "M";
				} else if (num >= baseDivided) {
						// For example, 1500 gives 1.50K. The "f2" format follows the current
						// culture's decimal separator.
						numStr = (num / baseDivided).ToString ("f2") + "K";
				} else {
						// This branch covers everything below 1000, including zero and negative
						// values, and keeps any fraction. For example, 12.5 prints as 12.5.
						numStr = num.ToString ();
				}

				return numStr;
		}
}
