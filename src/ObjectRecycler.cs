using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pool of inactive copies of a prefab under one parent.
/// </summary>
public class ObjectRecycler {

	List<GameObject> objects = new List<GameObject>();
	Transform parent;

	public ObjectRecycler(GameObject prefab, int count, Transform parent) {
		this.parent = parent;
		for (int i = 0; i < count; i++) {
			GameObject go = Object.Instantiate (prefab) as GameObject;
			go.transform.SetParent (parent);
			go.SetActive (false);
			objects.Add (go);
		}
	}

	// An inactive copy, or null when all are in use.
	public GameObject nextFree {
		get {
			foreach (GameObject go in objects) {
				if (!go.activeSelf)
					return go;
			}
			return null;
		}
	}

	public void freeObject(GameObject go) {
		go.SetActive (false);
		go.transform.SetParent (parent);
	}
}
