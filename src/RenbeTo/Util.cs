/*
 * Static helpers that count enum values by reflection, split text while keeping delimiters,
 * convert between Color and HSV, and desaturate an Image. The HSV pair uses hue from 0 to 6, with
 * saturation and value from 0 to 1. ReduceSaturation reads every pixel and returns a new Image on
 * a fresh texture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MathHelper = Microsoft.Xna.Framework.MathHelper;

namespace RenbeTo
{
	public static class Util
	{
		/// <summary>
		/// Gets the number of values in a given enum without resorting to "Count" hacks
		/// </summary>
		public static int GetEnumLength(Type type)
		{
			// An enum's named values are its public static fields; on any other type this counts
			// whatever public static fields it has.
			return type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
				.Count();
		}

		/// <summary>
		/// Split with delimiters that are considered part of the text
		/// </summary>
		/// <param name="text"></param>
		/// <param name="delimiters"></param>
		/// <returns></returns>
		public static List<string> SplitWithDelimiters(string text, params char[] delimiters)
		{
			List<string> retVal = new List<string>();
			string cur = "";
			char c;
			for (int i = 0; i < text.Length; i++)
			{
				c = text[i];
				if (Array.IndexOf(delimiters, c) != -1)
				{
					// Each delimiter stays on the end of the piece it closes: "a,b" split on ','
					// gives "a," and "b".
					retVal.Add(cur + c);
					cur = "";
				}
				else cur += c;
			}
			// Keeps trailing text that has no closing delimiter; empty text gives an empty list.
			if (cur != "") retVal.Add(cur);
			return retVal;
		}

		public static Vector3 ColorToHSV(Color color)
		{
			Vector3 V = color.ToVector3();
			float max = Math.Max(V.X, Math.Max(V.Y, V.Z));
			// Despite its name, this holds the chroma, the largest component minus the smallest.
			float min = max - Math.Min(V.X, Math.Min(V.Y, V.Z));
			// Grays get hue and saturation zero.
			if (min == 0) return new Vector3(0, 0, max);
			float sat = min / max;

			if (V.X >= V.Y && V.X >= V.Z)
			{
				// Hue is in sixty-degree units: pure red gives 0, and pure green takes the next
				// branch and gives 2.
				float hue = (V.Y - V.Z) / min;
				if (hue < 0) hue += 6;
				return new Vector3(hue, sat, max);
			}
			else if (V.Y >= V.Z && V.Y >= V.X) return new Vector3(((V.Z - V.X) / min) + 2, sat, max);
			else return new Vector3(((V.X - V.Y) / min) + 4, sat, max);
		}
		public static Color HSVToColor(Vector3 hsv)
		{
			// Treated as gray only when hue and saturation are both zero.
			if (hsv.X == 0 && hsv.Y == 0) return new Color(hsv.Z, hsv.Z, hsv.Z);
			float chroma = hsv.Z * hsv.Y;
			// For hsv (1,1,1): chroma is 1, hueFactor is 1 and adjustment is 0, so the second
			// branch returns yellow (1,1,0).
			float hueFactor = chroma * (1 - Math.Abs((hsv.X % 2) - 1));
			float adjustment = hsv.Z - chroma;

			if (hsv.X < 1) return new Color(chroma + adjustment, hueFactor + adjustment, adjustment);
			if (hsv.X < 2) return new Color(hueFactor + adjustment, chroma + adjustment, adjustment);
			if (hsv.X < 3) return new Color(adjustment, chroma + adjustment, hueFactor + adjustment);
			if (hsv.X < 4) return new Color(adjustment, hueFactor + adjustment, chroma + adjustment);
			if (hsv.X < 5) return new Color(hueFactor + adjustment, adjustment, chroma + adjustment);
			else return new Color(chroma + adjustment, adjustment, hueFactor + adjustment);
		}

		/// <summary>
		/// Courtesy of http://forums.create.msdn.com/forums/t/103585.aspx
		/// </summary>
		/// <param name="image"></param>
		/// <returns></returns>
		public static Image ReduceSaturation(Image image)
		{
			GraphicsDevice device = image.Texture.GraphicsDevice;
			Color[] originalPixels = new Color[(int)(image.Size.X * image.Size.Y)];
			image.Texture.GetData<Color>(originalPixels);

			for (int i = 0; i < originalPixels.Length; i++)
			{
				Color c = originalPixels[i];

				// Undoes a 2.2 gamma so the luminance weights act on roughly linear values.
				float R = (float)Math.Pow(c.R / 255f, 2.2f);
				float G = (float)Math.Pow(c.G / 255f, 2.2f);
				float B = (float)Math.Pow(c.B / 255f, 2.2f);

				float lum = 0.2126f * R + 0.7152f * G + 0.0722f * B;

				// Moves each channel 80% of the way toward the luminance, then reapplies the
				// gamma.
				R = (float)Math.Pow(MathHelper.Lerp(R, lum, .8f), 1.0 / 2.2);
				G = (float)Math.Pow(MathHelper.Lerp(G, lum, .8f), 1.0 / 2.2);
				B = (float)Math.Pow(MathHelper.Lerp(B, lum, .8f), 1.0 / 2.2);

				originalPixels[i] = new Color(R, G, B);
				// The Color constructor sets alpha to opaque, so the original alpha is restored
				// here.
				originalPixels[i].A = c.A;
			}

			Texture2D writeTexture = new Texture2D(device, image.Texture.Width, image.Texture.Height);
			writeTexture.SetData<Color>(originalPixels);
			return new Image(writeTexture);
		}
	}
}
