/*
 * Fills guoMask with fresh copies of the foodMaterials prefabs when K is pressed, removing the old
 * ones first; chao passes a click on to every updown component under this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class guo : MonoBehaviour {
    public List<GameObject> foodMaterials;
    public Transform guoMask;

    // 点击锅
    public void chao() {
        updown[] chao = GetComponentsInChildren<updown>();
        foreach (updown ch in chao) {
            ch.chao();
        }
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.K)) {
            ClearFoodMaterials();
            CreateFoodMaterials();
        }
    }

    void ClearFoodMaterials() {
        // Counts down because DestroyImmediate removes each child at once, which shifts the
        // indices of the later children.
        for (int i = guoMask.childCount - 1; i >= 0; i--) {
            GameObject.DestroyImmediate(guoMask.GetChild(i).gameObject);
        }
    }

    void CreateFoodMaterials() {
        StartCoroutine(CreateFoodMaterialsAsync());
    }

    IEnumerator CreateFoodMaterialsAsync(){
        foreach (GameObject g in foodMaterials) {
            // 创建食材
            GameObject ig = GameObject.Instantiate(g) as GameObject;
            // x ranges from -1.09 to 0 and y from -0.24 to 0.15, since Range with ints excludes
            // the upper bound.
            float x = Random.Range(0, 110) * -1.0f / 100;
            float y = Random.Range(0, 40) * 1.0f / 100 - 0.24f;
            ig.transform.parent = guoMask;
            ig.transform.localPosition = new Vector3(x, y, 0);
            ig.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            ig.transform.localScale = new Vector3(1,1,1);
        }
        yield return new WaitForEndOfFrame();
    }
}
