/*
 * Declares one delegate type that takes a UnityEngine.Object and returns nothing.
 */
using UnityEngine;

#region 委托

public delegate void LoadFinishCallBack(Object asset);

#endregion
