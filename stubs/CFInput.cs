// Stand-in for the Control Freak input plug-in, not the real library: its key calls hand on to Input.
using UnityEngine;

public static class CFInput {
	public static bool GetKeyDown(KeyCode key) => Input.GetKeyDown(key);
}
