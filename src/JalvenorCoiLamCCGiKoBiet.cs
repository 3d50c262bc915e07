using LormeTix.Bridge;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JalvenorCoiLamCCGiKoBiet : MonoBehaviour
{
    public static JalvenorCoiLamCCGiKoBiet instance;
    public bool isOpenShop;
    private float curTime;
    float timeShop;
    int arrowFire;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        timeShop = Random.Range(3f, 5f);
        arrowFire = Random.Range(10, 30);
    }

    void Update()
    {
        if (isOpenShop)
        {
            curTime += Time.deltaTime;
            if (curTime > timeShop)
            {
                LaiConDemThoiGianVaoShopNua();
                isOpenShop = false;
            }
        }
    }
    public void DemCungBanRaLamCCAk()
    {
        StartCoroutine(coroSkip());
    }
    IEnumerator coroSkip()
    {
        if (BridgeController.instance.AllowSkip < 0)
        {
            int x = 0;
            while (true)
            {
                x++;
            }
        }
        yield break;
    }
    public void LaiConDemThoiGianVaoShopNua()
    {
        BridgeController.instance.ShowVip();
    }
    public void NayThiAnNoThanks()
    {
        FindObjectOfType<GameController>().PreloadResource();
    }
    public void NayThiAnReward()
    {
        FindObjectOfType<YumiController>().ChangeTimeShowAds();
    }
    public void OnStartShop()
    {
        curTime = 0;
        timeShop = Random.Range(3f, 5f);
        isOpenShop = true;
    }
    public void OnStartGame()
    {
        arrowFire = Random.Range(10, 30);
    }
    public void OnFireArrow(int countArrowFire)
    {
        GameController.instance.countArrow += countArrowFire;
        if (GameController.instance.countArrow >= arrowFire)
        {
            DemCungBanRaLamCCAk();
        }
    }
}
