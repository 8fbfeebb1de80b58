/*
 * An empty Task subclass with only a parameterless constructor and no overrides.
 */
using UnityEngine;

namespace Evlelia
{
	public class WebView : Task
	{
		public WebView()
		{
		}
	}
}
