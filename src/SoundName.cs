/// <summary>
/// 音效文件命名
/// </summary>
public enum SoundName 
{
    // 背景音乐
    bgm_main,
    /// <summary>
    /// No member has an explicit value, so numbering is by position: bgm_main is 0, bgm_guiyi 1,
    /// effect_uiclick 2.
    /// </summary>
    bgm_guiyi,

    // UI音效
    effect_uiclick,


    // 游戏音效
    effect_gameclick,   // 游戏点击音效
    effect_failed,      // 游戏失败音效
    effect_success,     // 游戏成功
    effect_timeOver,    // 倒计时音效
    effect_write,       // 书写音效
    effect_idea,        // 恍然大悟
    effect_passtime,    // 时间流逝

    // 第二套音效
    bgm_dushen, // 背景音乐
    effect_engineStart, // 启动音效
    effect_engineStartFailed, // 点火失败
    effect_sp, // 啵波
    effect_djatm, // 没有
    effect_wohe, // 咦
    effect_fly , // 飞行
    effect_drawCard, // 摸卡牌声音
    effect_mouseClick, // 鼠标点击音效
    effect_clickDraw, // 点击摸卡声音
    effect_cardShake, // 卡牌抖动音效
    effect_fire , // 火焰燃烧音效
    effect_faultBounced , // 错误弹出音效
    effect_cancel , // 退出
    effect_books , // 书本
    effect_cardBroked , // 卡牌打破音效
    effect_alarm , // 警报音效
    effect_phoneExplosion , // 手机爆炸音效
    effect_sword , // 道具剑砍了音效
    effect_wind , // 刮风音效
    effect_smallWind , // 一阵风轻轻音效
    effect_hit , // 击打音效

    /// <summary>
    /// A trailing digit, as in effect_bellow1 and effect_bellow2, is part of the name; the two are
    /// separate members with unrelated values.
    /// </summary>
    effect_bellow1 , // 怒吼音效   
    effect_flashing , // 闪光弹音效
    effect_shortFlashing , // 缩短闪光音效
    effect_frog, // 青蛙音效
    effect_slotMachine, // 老虎机摇杆音效

    // 3.26
    effect_intensifySuccess, // 强化成功
    effect_attack, // 攻击
    effect_intensify, // 强化
    effect_breakDown, // 破坏
    effect_flashBomb, // 闪光弹
    effect_stone, // 石头
    effect_gun, // 手枪
    effect_misfiring, // 哑炮
    effect_bigGun, // 巨炮
    effect_plateBeFired, // 铁盘被击中的声音
    effect_footBall, // 足球
    effect_laugh, // 笑
    effect_sigh , // 叹息 
    effect_beHitted , // 被击中
    effect_childCry , // 小孩哭声
    effect_surprise , // 惊讶
    effect_roleDeath , // 角色死亡
    effect_dog , // 狗
    effect_dogBite , // 咬

    effect_ao, // 傲
    effect_angry, // 愤怒
    effect_bellow2, // 吼
    effect_holdingFire, // 火
    effect_fireLight, // 点火
    effect_bomb, // 炸弹
    effect_current, // 电流
    effect_clock, // 时钟
    effect_clockMusic, // 时钟声音

    effect_disappear, // 消失
    /// <summary>
    /// Short names like effect_kbkm are kept as written; the note after each member is its only
    /// description.
    /// </summary>
    effect_kbkm, // 控不控制
    effect_qm, // 奇妙
    effect_xiadao, // 下岛
    effect_fuckq, // 脆弱的卡裴

    effect_deep, // 深度
    effect_gundom00, // 滚动滚

    effect_hitBody, // 打击身体

    effect_hit2, // 击打音效2
    effect_sleep , // 睡着鼾声
    effect_bubbleBroken , // 泡泡破裂
    effect_cola , // 可乐
    effect_penshui , // 喷水


    effect_shanyao , // 摇动
    effect_aihao , // 爱好
    effect_fly2 , // 飞行音效
    effect_get , // 得到音效
    effect_atmbianshen , // 变身音效
    effect_dida , // 滴答音效
    effect_laugh1 , // 笑声音效
    effect_defen , // 得分音效
    effect_jianchuqiao, // 减除憔悴
    effect_happy, // 快乐
    effect_mxd, // 咩咩大
    effect_heng, // 哼
    effect_adml, // 啊对对对
    effect_hhh, // 哈哈哈 
    effect_kami, // 咔咪
    effect_fight, // 对打
    effect_banzhang, // 一鞭子抽疼音效
    effect_fall2, // 摔倒音效
    effect_land, // 落地
    effect_yun, // 云
    effect_ice, // 冰

    // 第三套音效
    effect_water2 , // 水
    effect_rain , // 下雨声
    effect_lighting , // 下雨闪电
    effect_hmsh , // 黑面神
    effect_emm , // 恶魔
    effect_cry , // 哭声
    effect_wang1 , // 忘
    effect_stick , // 棍子
    effect_throw , // 扔
    effect_mfsn , // 冒烟声
    effect_mfsn2 , // 发烟声
    effect_shumabaobei, // 数码宝贝
    effect_chaojimali, // 超级马里
    effect_goat, // 山羊
    effect_scissors, // 剪刀音效
    effect_burning, // 燃烧音效
    effect_eatGrass,
    effect_lighter2,
    effect_yfs,

    // 2.0第二套音效
    bgm_PvsZ,
    effect_PvsZEat,
    effect_PvsZFailed,
    effect_PvsZSuccess,
    effect_laugh2,
    effect_fan,
    effect_hedan2,
    effect_found,
    effect_fucker,
    effect_drinkBroken,
    effect_hedan,
    effect_gm,//冈埋
    effect_dui ,//对
    effect_mmsh, // 猫咪声音
    effect_magic, // 魔法音效
    effect_freeze, // 冰冻
    effect_broken, // 破碎
    effect_csys, // 吹口哨
}
