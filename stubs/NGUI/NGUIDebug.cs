// Stand-in for NGUI's NGUIDebug: on-screen debug lines, kept as a list and written to the log.
using System.Collections.Generic;
using UnityEngine;

public class NGUIDebug : MonoBehaviour
{
	static readonly List<string> sLines = new List<string>();

	public static List<string> lines { get { return sLines; } }

	public static void Log(params object[] objs)
	{
		var text = string.Join(", ", System.Array.ConvertAll(objs ?? new object[0], o => o == null ? "null" : o.ToString()));
		sLines.Add(text);
		Debug.Log(text);
	}

	public static void Clear() { sLines.Clear(); }
}
