/*
 * Scene component listing the page top objects, one per collection page, by index.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Evlelia
{
	public class CollectionListInfo: MonoBehaviour
	{
		public List<GameObject> PageTopList = new List<GameObject>();
	}
}
