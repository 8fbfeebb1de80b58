/*
 * An empty component, listed in the Add Component menu under Custom/Evlelia.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Evlelia
{
	[AddComponentMenu("Custom/Evlelia/ButtonAnimationTester")]
    public class ButtonAnimationTester : MonoBehaviour
    {
		
    }
}
