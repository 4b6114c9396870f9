/*
 * One selectable skill item in the props shop. It shows how many of its AbilityInfo the player
 * owns. When clicked, it becomes the only recorder with its highlight on and passes itself to the
 * scene's ExchangeButton_Props.
 */
using UnityEngine;

public class Props_Recorder : MonoBehaviour
{
    public int PropsId;

    [HideInInspector]
    public AbilityInfo AbilityInfo;

    public UILabel xianyou;

    public GameObject guanghui;

    public UISprite icon;


    public void UpdateXianyou()
    {
        int count = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, AbilityInfo.AbilityInfoId);
        xianyou.text = count.ToString();
    }

    public void OnClick()
    {
        AudioManager2.Play("执行操作");
        Select();
    }

    public void Select()
    {
        // Clears the highlight on every other recorder found in the scene before lighting this
        // one.
        Props_Recorder[] recorders = FindObjectsOfType<Props_Recorder>();
        foreach (var item in recorders)
        {
            if (item != this)
            {
                item.guanghui.SetActive(false);
            }
        }
        guanghui.SetActive(true);

        ExchangeButton_Props exProps = FindObjectOfType<ExchangeButton_Props>();
        exProps.UpdateCurrentRecorder(this);
    }
}
