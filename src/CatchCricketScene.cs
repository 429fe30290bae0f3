using System;
using UnityEngine;

public class CatchCricketScene : MonoBehaviour
{
    public Transform mEffectRoot;
    public Transform mCastRoot;
    public GameObject mCatchClickObj;
    public GameObject mCatchCastObj;
    private Action mCallBack;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
