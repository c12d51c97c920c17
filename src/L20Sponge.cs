/*
 * Empty popup subclass with behaviour inherited from PopBase alone.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class L20Sponge : PopBase
{

}
