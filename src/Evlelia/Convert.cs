/*
 * Static helpers convert between byte arrays, integers, UTF-8 strings, hex text and Unity colors.
 */
using System;
using UnityEngine;

namespace Evlelia {
	public class Convert {

		public Convert() {
		}

		/// <summary>
		/// Copies max bytes from index, then BitConverter reads the first four in machine byte
		/// order, so a max below four throws.
		/// </summary>
		public static int ByteToInt(byte[] data, int index, int max) {
			byte[] temp = new byte[max];
			for (int i = 0; i < temp.Length; ++i) {
				temp[i] = data[index + i];
			}
			return BitConverter.ToInt32(temp, 0);
		}

		public static string ByteToString(byte[] data, int index, int max) {
			byte[] temp = new byte[max];
			for (int i = 0; i < temp.Length; ++i) {
				temp[i] = data[index + i];
			}
			return System.Text.Encoding.UTF8.GetString(temp);
		}

		public static string ByteToHex(byte[] data) {
			// BitConverter gives "0A-FF"; removing the dashes yields "0AFF".
			return BitConverter.ToString(data).Replace("-", String.Empty);
		}

		public static byte[] HexToByte(string hex) {
			// Two hex digits make one byte, so an odd trailing digit is dropped.
			byte[] bytes = new byte[hex.Length / 2];
			int hexIndex = 0;
			for (int i = 0; i < bytes.Length; ++i) {
				bytes[i] = System.Convert.ToByte(hex.Substring(hexIndex, 2), 16);
				hexIndex += 2;
			}
			return bytes;
		}

		public static Color ToColor(int r, int g, int b, int a = 255) {
			// Each channel is masked to 0..255 and scaled to 0..1, so 255 becomes 1.0 and 128
			// about 0.502.
			return new Color((r & 0xff) * 1 / 255f, (g & 0xff) * 1 / 255f, (b & 0xff) * 1 / 255f, (a & 0xff) * 1 / 255f);
		}
	}
}
