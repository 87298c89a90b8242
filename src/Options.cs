/*
 * Holds two global static flags, both false until code sets them.
 */
using UnityEngine;

public static class Options {
	public static bool dynamicMeshRendering = false;
	public static bool lighting = false;
}
