/*
 * Keeps reusable pools of meteor and fallen-meteorite objects, reached through the static current
 * reference that Awake assigns. GenerateNewPool destroys any previous instances and fills both
 * lists with inactive copies parented under poolParent. The Get methods then hand out the first
 * inactive entry, which the caller positions and activates. Only the meteor pool can grow on
 * demand; the fallen-meteorite pool returns null once every entry is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour {

	public Transform poolParent;
    public static ObjectPooler current;

    public GameObject meteor;
    public GameObject fallenMeteorite;
    public List<GameObject> meteors;
    public List<GameObject> fallenMeteorites;
    public int meteorPoolAmount = 20;
    public int maximumMeteorPoolAmoun = 40;
    public int fallenMeteoritePoolAmount = 10;
    public bool willGrow = true;

    private void Awake() {
        current = this;
    }

    // Use this for initialization
    void Start () {
		
	}

    public GameObject GetPooledMeteor()
    {
        for (int i = 0; i < meteors.Count; i++) {
            if (!meteors[i].activeInHierarchy) {
                return meteors[i];
            }
        }
        // With the defaults, a pool built with 20 meteors can grow by one instance per call, up to
        // 40. A grown meteor is returned without being parented or deactivated.
        if (willGrow && meteors.Count < maximumMeteorPoolAmoun) {
            GameObject newMeteor = (GameObject) Instantiate(meteor);
            meteors.Add(newMeteor);
            return newMeteor;
        }
        return null;
    }
    public GameObject GetPooledFallenMeteorite()
    {
        for (int i = 0; i < fallenMeteorites.Count; i++) {
            if (!fallenMeteorites[i].activeInHierarchy) {
                return fallenMeteorites[i];
            }
        }
        return null;
    }

    public void GenerateNewPool()
    {

        if (meteors.Count > 0) {
            foreach (GameObject i in meteors) {
                Destroy(i);
            }
        }
        meteors = new List<GameObject>();
        for (int i = 0; i < meteorPoolAmount; i++) {
            GameObject newMeteor = (GameObject)Instantiate(meteor);
            newMeteor.transform.parent = poolParent;
            newMeteor.SetActive(false);
            meteors.Add(newMeteor);
        }

        if (fallenMeteorites.Count > 0) {
            foreach (GameObject i in fallenMeteorites) {
                Destroy(i);
            }
        }
        fallenMeteorites = new List<GameObject>();
        for (int i = 0; i < fallenMeteoritePoolAmount; i++) {
            GameObject newMeteor = (GameObject)Instantiate(fallenMeteorite);
            newMeteor.transform.parent = poolParent;
            newMeteor.SetActive(false);
            fallenMeteorites.Add(newMeteor);
            // Sorting orders step per instance: meteorite i draws at i + 1 and its cinder at i +
            // 2. With 10 meteorites, the meteorites run 1 to 10 and the cinders 2 to 11, so each
            // cinder draws above its own meteorite.
            newMeteor.GetComponent<SpriteRenderer>().sortingOrder = i + 1;
            // The fallen-meteorite prefab must carry a TyrannoCollisionDetector whose cinder has a
            // SpriteRenderer.
            newMeteor.GetComponent<TyrannoCollisionDetector>().cinder.GetComponent<SpriteRenderer>().sortingOrder = i + 2;
        }
    }

    public void DeleteLists()
    {
        if (meteors.Count > 0) {
            foreach (GameObject i in meteors) {
                Destroy(i);
            }
        }

        if (fallenMeteorites.Count > 0) {
            foreach (GameObject i in fallenMeteorites) {
                Destroy(i);
            }
        }
    }
}
