/*
 * Empty subclass of Object, used as the base type of TouchPanel.
 */
using UnityEngine;

namespace Evlelia {
public class InputObject : Object {
}
}
