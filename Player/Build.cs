using System;
using UnityEngine;

namespace PlayerHost
{
	/// Small helpers that put scene objects together: placeholder art (a sprite is its name, a clip a named empty).
	static class Build
	{
		public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
		{
			var go = new GameObject(name);
			go.transform.parent = parent;
			go.transform.localPosition = new Vector3(x, y, z);
			go.transform.localScale = Vector3.one;
			return go;
		}

		public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
		{
			var c = go.AddComponent<T>();
			init?.Invoke(c);
			return c;
		}

		public static tk2dSprite Sprite(string name, Transform parent, string sprite = null, float x = 0, float y = 0, float z = 0)
		{
			var s = Add<tk2dSprite>(Obj(name, parent, x, y, z));
			s.SetSprite(sprite ?? name);
			return s;
		}

		public static tk2dSlicedSprite Sliced(string name, Transform parent, float alpha = 1)
		{
			var s = Add<tk2dSlicedSprite>(Obj(name, parent));
			s.SetSprite(name);
			s.color = new Color(0, 0, 0, alpha);
			return s;
		}

		public static tk2dTextMesh Text(string name, Transform parent, string text = "", float x = 0, float y = 0, float z = 0)
		{
			var t = Add<tk2dTextMesh>(Obj(name, parent, x, y, z));
			t.text = text;
			return t;
		}

		/// A button: a sprite with a BoxCollider and a tk2dUIItem that sends its click to the target.
		public static tk2dUIItem Button(string name, Transform parent, GameObject target, string click, string sprite = null, float x = 0, float y = 0)
		{
			var s = Sprite(name, parent, sprite, x, y);
			Add<BoxCollider>(s.gameObject);
			var item = Add<tk2dUIItem>(s.gameObject);
			item.sendMessageTarget = target;
			item.SendMessageOnClickMethodName = click;
			return item;
		}

		/// A window that slides in and out with a TweenPosition.
		public static Transform Window(string name, Transform parent)
		{
			var go = Obj(name, parent, 0, 2000, -10);
			Add<TweenPosition>(go, t => { t.startPos = new Vector3(0, 2000, -10); t.endPos = new Vector3(0, 0, -10); });
			Sprite("Background", go.transform, name + "_bg");
			return go.transform;
		}

		public static AudioClip Clip(string name) => new AudioClip(name);

		public static GameObject Prefab(GameObject root) => Engine.MarkAsset(root);
	}
}
