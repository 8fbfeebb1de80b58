/*
 * Defines shared marker constants, and all three equal -1, so they cannot be told apart.
 */
using UnityEngine;


namespace Evlelia
{
	public class Types{
		public const int UNSET = -1;
		public const int UNUSE = -1;

		public const int ERROR = -1;
	}
	
}
