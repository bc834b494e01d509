// Stand-in for the Vectrosity line-drawing library: lines are kept in a list the host can print.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete }
	public enum Joins { Weld, Fill, None }

	public class VectorLine
	{
		static readonly List<VectorLine> lines = new List<VectorLine>();
		/// The lines made and not destroyed yet, oldest first.
		public static List<VectorLine> Lines => lines;

		static VectorLine() { Engine.Unloading += Clear; }

		public string name;
		/// The very array given to the constructor: the game moves its points, then calls Draw.
		public Vector3[] points3;
		public bool active = true;
		public Color color { get; private set; } = Color.white;

		public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins)
		{
			this.name = name;
			points3 = points;
			lines.Add(this);
		}

		public void SetColor(Color color) { this.color = color; }

		/// Nothing is rendered here: the host prints the points the line holds.
		public void Draw() { }

		public static void SetCamera() { }

		/// Removes the line from the live list and clears the caller's reference (null is fine).
		public static void Destroy(ref VectorLine line)
		{
			if (line != null) lines.Remove(line);
			line = null;
		}

		/// Drops every line (scene load, host reset).
		public static void Clear() { lines.Clear(); }

		public override string ToString() => name;
	}
}
