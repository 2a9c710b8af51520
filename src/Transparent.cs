/*
 * Each frame, casts a ray from 2 units below this object toward the main camera against the
 * Building layer. Every hit tagged "Building" that has not been swapped yet gets all its materials
 * replaced with HuiSheBanTouMaterial, and its original list is stored in OriginalMaterialDic.
 * Swapped buildings that are no longer hit get their originals back and are removed from the
 * dictionary. When the ray hits nothing, every stored building is restored and the dictionary is
 * cleared. CurObjList and OldObjList are not read here.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 挡住人物物体透明类
/// </summary>
public class Transparent : MonoBehaviour
{
    /// <summary>
    /// 用于射线检测的图层
    /// </summary>
    public LayerMask WhatLayer;
    public List<GameObject> CurObjList = new List<GameObject>();
    public List<GameObject> OldObjList = new List<GameObject>();
    /// <summary>
    /// This maps each swapped building to its materials from before the swap; a key's presence
    /// means that building is currently swapped.
    /// </summary>
    public Dictionary<GameObject, List<Material>> OriginalMaterialDic = new Dictionary<GameObject, List<Material>>();

    private void Awake()
    {
        WhatLayer = LayerMask.GetMask("Building");
    }

    private void Update()
    {
        if (ConstData.IsDrawAppearance)
        {
            Debug.DrawLine(transform.position, Camera.main.transform.position, Color.red);
        }

        Vector3 RayStartPos = transform.position;
        RayStartPos.y -= 2;
        // The start point is lowered, but the direction is measured from the unshifted position to
        // the camera.
        Ray TempRay = new Ray(RayStartPos, (Camera.main.transform.position - transform.position).normalized);
        List<RaycastHit> Hit = Physics.RaycastAll(TempRay, 1000, WhatLayer).ToList();
        if (Hit.Count > 0)
        {
            for (int i = 0; i < Hit.Count; i++)
            {
                RaycastHit TempHit = Hit[i];
                // Checking the dictionary stops a building from being swapped twice, which would
                // store the replacement material as its original.
                if (TempHit.transform.gameObject.tag == "Building" && !OriginalMaterialDic.ContainsKey(TempHit.transform.gameObject))
                {
                    // The first array is kept as the originals; a second array is fetched, every
                    // slot is overwritten, and it is assigned back.
                    List<Material> TempMaList = TempHit.transform.GetComponent<MeshRenderer>().materials.ToList();
                    Material[] TempMaterial = TempHit.transform.GetComponent<MeshRenderer>().materials;
                    for (int idx = 0; idx < TempMaterial.Length; idx++)
                    {
                        TempMaterial[idx] = Resources.Load("HuiSheBanTouMaterial") as Material;
                    }
                    TempHit.transform.GetComponent<MeshRenderer>().materials = TempMaterial;

                    OriginalMaterialDic.Add(TempHit.transform.gameObject, TempMaList);
                }
            }

            // Keys to restore are collected first and removed afterwards, because a Dictionary
            // cannot be modified while its keys are enumerated.
            List<GameObject> TempList = new List<GameObject>();
            foreach (GameObject obj in OriginalMaterialDic.Keys)
            {
                bool isExist = false;
                for (int i = 0; i < Hit.Count; i++)
                {
                    if (obj == Hit[i].transform.gameObject)
                    {
                        isExist = true;
                        break;
                    }
                }
                if (!isExist)
                {
                    TempList.Add(obj);
                }
            }

            for (int i = 0; i < TempList.Count; i++)
            {
                // A destroyed building compares equal to null in Unity, so its materials are
                // skipped, but its entry is still removed.
                if (TempList[i] != null)
                {
                    TempList[i].transform.GetComponent<MeshRenderer>().materials = OriginalMaterialDic[TempList[i]].ToArray();
                }
                OriginalMaterialDic.Remove(TempList[i]);
            }
        }
        else
        {
            foreach (GameObject item in OriginalMaterialDic.Keys)
            {
                if (item != null)
                {
                    item.transform.GetComponent<MeshRenderer>().materials = OriginalMaterialDic[item].ToArray();
                }
            }
            // Clearing after the loop removes every entry without modifying the dictionary during
            // enumeration.
            OriginalMaterialDic.Clear();
        }
    }
}
