/*
 * Parses a color from text holding four comma-separated numbers, ignoring other characters.
 */
using UnityEngine;
using System.Linq;
using System;

public class pg_Util
{
		public static Color ColorWithString (string value)
		{
				// For example, "RGBA(0.5, 1, 0, 1)" becomes "0.5,1,0,1"; minus signs are also
				// dropped.
				Func<char, bool> filter = (c) => "01234567890.,".Contains (c);
				value = new string (value.Where (filter).ToArray ());

				string[] values = value.Split (new char[] { ',' } );

				// With fewer than four pieces, (1, 0, 1, 1) is returned.
				if (values.Length < 4) {		
						return new Color (1f, 0f, 1f, 1.0f);
				} else {			
						return new Color (float.Parse (values [0]),
		                  float.Parse (values [1]),
		                  float.Parse (values [2]),
		                  float.Parse (values [3])
						);
				}	
		}
}
