/*
 * Plays a drink pop-up animation in which the cap rises 200 units and fades over 1 s. At 0.5 s,
 * midway through, the cap is hidden and the "come again" image scales up.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//功 能：商场喝水弹框

public class L4PopDrink : PopBase
{
    //盖子
    public Image img_Cap;
    //再来一次
    public Image img_ComeAgain;

    public static L4PopDrink instance;

    public override void Init()
    {
        base.Init();

        instance = this;
    }

    public void ScrewCap()
    {
        var seq = DOTween.Sequence();
        seq.AppendCallback(delegate
         {
             img_Cap.transform.DOLocalMoveY(200, 1);
             img_Cap.DOFade(0, 1);
         })
        .AppendInterval(0.5f)
        .AppendCallback(delegate
        {
            img_ComeAgain.transform.DOScale(1, 1);
            img_Cap.gameObject.SetActive(false);
        });
    }
}
