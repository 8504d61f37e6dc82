/*
 * Holds one building type's inspector data: width and height, a prefab, and daytime and night skin
 * objects. Private serialized fields keep the values Unity saves, and each public property reads
 * or writes one field directly, without checks.
 */
using UnityEngine;
using System;

[Serializable]
public class Building {
	[SerializeField]
	int _width;  // ширина здания
	[SerializeField]
	int _height;  // высота здания
	[SerializeField]
	GameObject _prefab;  // префаб здания
	[SerializeField]
	GameObject _daytimeSkin;
	[SerializeField]
	GameObject _nightSkin;

	[HideInInspector]
	public int Width {
		get {
			return _width;
		}
		set {
			_width = value;
		}
	}
	[HideInInspector]
	public int Height {
		get {
			return _height;
		}
		set {
			_height = value;
		}
	}
	[HideInInspector]
	public GameObject Prefab {
		get {
			return _prefab;
		}
		set {
			_prefab = value;
		}
	}
	[HideInInspector]
	public GameObject DaytimeSkin {
		get {
			return _daytimeSkin;
		}
		set {
			_daytimeSkin = value;
		}
	}
	[HideInInspector]
	public GameObject NightSkin {
		get {
			return _nightSkin;
		}
		set {
			_nightSkin = value;
		}
	}
}
