/*
 * A pop-up whose Init only runs the base setup.
 */
using UnityEngine;
using UnityEngine.UI;

//功 能：商场火把弹框

public class L4PopTorch : PopBase
{
    public override void Init()
    {
        base.Init();
    }
}
