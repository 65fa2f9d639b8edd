/// <summary>
/// Game-wide enumerations. They cover animation events, buffs, what a character holds, currency
/// kinds, head markers, atlases, gameplay and UI event keys, character action and state names, SDK
/// ad events, top-on and WXEVENT keys, red points and time types. FoodInHand, GoldTypeEnum and
/// HeadState start with empty, and TimeType starts with Null, so the default value of each is that
/// first member. Members are numbered from 0 in declaration order, so reordering or inserting
/// changes the integer value of every later member wherever those values are stored or compared as
/// numbers. ManActState groups several actions as numbered runs of three variants.
/// </summary>
public enum AnimationEvent
{
    AnimationOver
}

public enum BuffEnum
{
    spdup,
    linshi_cooker
}

public enum FoodInHand
{
    empty,
    ori,
    pan
}

public enum GoldTypeEnum
{
    empty,
    gold,
    diamond
}

public enum HeadState
{
    empty,
    linggan,
    lvup,
    gantanhao,
    diamond
}

public enum KAtlas
{
    foodIcons,
    common2
}

public enum KEvent
{
    desk_is_free,
    new_desk,
    foodeat_on_desk,
    wait_pos_num_changed,
    new_one_desk_refind_path,
    man_spd_changed,
    man_stop_move,
    man_start_move
}

public enum ManActState
{
    stand,
    run,
    appear,
    qie1,
    qie2,
    qie3,
    ping1,
    ping2,
    ping3,
    jiang1,
    jiang2,
    jiang3,
    tang1,
    tang2,
    tang3,
    happy,
    depressed,
    run_duan,
    stand_duan,
    appear_shao,
    run_duanpan,
    stand_duanpan,
    zheng1,
    zheng2,
    zheng3,
    specail_stand1,
    specail_stand2
}

public enum ManState
{
    born,
    waiting_qie,
    waiting_shao,
    waiting_song,
    waiting_shang,
    moving_qie,
    moving_shao,
    moving_song,
    moving_shang,
    action_qie,
    action_shao,
    action_song,
    action_shang,
    action_xia,
    action_linshi_leave
}

public enum RedpointEnum
{
    star_lvup
}

public enum SDKEvent
{
    VideoShow,
    VideoClick,
    VideoSucc,
    VideoComplete,
    VideoRewardVerify,
    VideoError,
    VideoReLoad,
    VideoClose,
    FullScreenVideoClose,
    ExpressLoaded,
    ExpressAdClose,
    BannerLoaded,
    InteractionLoaded,
    RewardVideoLoaded,
    FullScreenLoaded,
    StatisticEvent
}

public enum TimeType
{
    Null,
    Investor
}

public enum TopOnEvent
{
    rewardsVideoLoaded
}

public enum UIEvent
{
    upfood_lvup,
    updesk_lvup,
    upman_lvup,
    gold_changed,
    diamond_changed,
    star_list_pos_changed,
    updesk_lvup_gaizao,
    kitchen_exp_added,
    show_fly_gold_txt,
    show_fly_heart,
    show_fly_linggan,
    curr_linggan_changed,
    add_spd,
    normal_spd,
    linshi_cooker_leave,
    linshi_cooker_timeover,
    btnClick,
    BGMChange,
    hide_show_main_top_gold,
    upkitchen_lvup,
    shebei_lvup,
    up_dazhe_changed,
    gold_sec_update_just_show,
    show_log,
    CommonVideoBtn_RestaurantLvup,
    CommonVideoBtn_Investor,
    CommonVideoBtn_StarUp,
    CommonVideoBtn_ZhuanResult,
    CommonVideoBtn_ZhuanResultRandom,
    CommonVideoBtn_Offline,
    CommonVideoBtn_UnlockFood,
    buff_timeover,
    show_gold_fly,
    show_diamond_fly,
    twolv_update,
    update_star_exp,
    update_kitchen_starlv,
    TimeEvent
}

public enum WXEVENT
{
    ServerCheckAuthSucc,
    ServerCheckAuthError,
    WxAuthSucc,
    ServerAuthSucc,
    ServerAuthError,
    PayResult,
    PaySucc,
    PayError
}
