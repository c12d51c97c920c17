using UnityEngine;

//功 能：卡片故障关卡

public class Level0: LevelBase
{

}
