using System;
using UnityEngine;

public class PashaStore : MonoBehaviour
{
    public static PashaStore Instance;
    public static event Action<string> OnItemBought;
    public ItemPackage actualItemPackage;
    public Action<int> buyUseSuccessListener;

    void Awake()
    {
        Instance = this;
    }

    public void show(GameObject parent)
    {
        gameObject.SetActive(true);
    }
}
