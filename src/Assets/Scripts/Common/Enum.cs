using System;

namespace Brivenex.AC.Common
{
    /// <summary>
    /// Members take implicit values 0 to 4 in declaration order, as the trailing comments record.
    /// Adding a member anywhere but the end shifts the later numbers and makes those comments
    /// wrong.
    /// </summary>
    public enum AnimationDirectionType
    {
       
        All,           // number : 0
        None,          // number : 1
        Horizontal,    // number : 2
        Vertical,      // number : 3
        CombatHorizontal, //number : 4
        
   }
    /// <summary>
    /// Loop is 0 and Oneshoot is 1, so a default-initialised field reads as Loop.
    /// </summary>
    public enum AnimType 
    {
        Loop,
 
        Oneshoot,
        
    }
    /// <summary>
    /// Values are explicit and not contiguous. 1, 10 to 127, 130 and 133 to 253 have no name, so
    /// casting an arbitrary int can give an unnamed value. A new member needs an unused number, not
    /// just the next line.
    /// </summary>
    public enum BasicBehaviourType : Int32
    {
        /// <summary>
        /// 未知的
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 伤害
        /// </summary>
        Damage = 2,
        /// <summary>
        /// 无视防御的伤害
        /// </summary>
        IgnoreDefenseDamage = 3,
        /// <summary>
        /// 装备道具
        /// </summary>
        EquipProps = 4,
        /// <summary>
        /// 吸收灵魂
        /// </summary>
        DrainSoul = 5,
        /// <summary>
        /// 状态
        /// </summary>
        Status = 6,
        /// <summary>
        /// 钥匙道具
        /// </summary>
        KeyProps = 7,
        /// <summary>
        /// 面具道具
        /// </summary>
        MaskProps = 8,
        /// <summary>
        /// 近战攻击
        /// </summary>
        CloseCombat = 9,
        /// <summary>
        /// 角色基础行为
        /// </summary>
        CharBasic = 128,
        /// <summary>
        /// 远程攻击
        /// </summary>
        RangeCombat = 129,
        /// <summary>
        /// 位移
        /// </summary>
        Move = 131,
        /// <summary>
        /// 改变
        /// </summary>
        Transform = 132,
        /// <summary>
        /// 特殊的
        /// </summary>
        Special = 254
    }
    /// <summary>
    /// 子弹图层时的叠加方式
    /// </summary>
    public enum BulletOverlayType
    {
        /// <summary>
        /// 总是在上面
        /// </summary>
        AlwaysUpon,
        /// <summary>
        /// 总是在下面
        /// </summary>
        AlwaysUnder,
        /// <summary>
        /// 动态
        /// </summary>
        Dynamic
    }
    /// <summary>
    /// 色块类型
    /// </summary>
    public enum ColorNotesType
    {
        /// <summary>
        /// Implicit ordinals Yellow=0 to White=3. Reordering changes what any stored number means.
        /// </summary>
        Yellow,
        Blue,
        Red,
        White
    }
    /// <summary>
    /// Implicit ordinals Strike=0 through PanRuoMask=7. New types belong at the end so existing
    /// numbers stay put.
    /// </summary>
    public enum DamageType
    {
        /// <summary>
        /// 打击
        /// </summary>
        Strike,
        /// <summary>
        /// 伤害
        /// </summary>
        Hurt,
        /// <summary>
        /// 爆炸
        /// </summary>
        Explode,
        /// <summary>
        /// 道具
        /// </summary>
        Prop,
        /// <summary>
        /// 特殊
        /// </summary>
        Special,
        /// <summary>
        /// 粗火
        /// </summary>
        LHFire,
        /// <summary>
        /// 无视防御
        /// </summary>
        IgnoreDefense,
        PanRuoMask
    }

    /// <summary>
    /// 朝向类型
    /// </summary>
    public enum DirectionType
    {
        /// <summary>
        /// Down=0, Left=1, Right=2, Up=3. This is not a clockwise order, so rotating a direction by
        /// adding to its number does not give the neighbouring direction.
        /// </summary>
        Down,
        Left,
        Right,
        Up
    }
    /// <summary>
    /// 门类型
    /// </summary>
    public enum DoorType
    {
        /// <summary>
        /// 黄金门（入口）
        /// </summary>
        Gold,
        /// <summary>
        /// 白银门（出口）
        /// </summary>
        Silver,
        /// <summary>
        /// 事件门
        /// </summary>
        Event
    }
    /// <summary>
    /// 敌人战斗类型
    /// </summary>
    public enum EnemyCombatType
    {
        /// <summary>
        /// Any is 0, so an unset field means Any.
        /// </summary>
        Any,
        Ranged,
        Closed,
        Stand
    }
    /// <summary>
    /// 敌人部门类型
    /// </summary>
    public enum EnemyDepartmentType
    {
        Neutral,
        Undead,
        Natural,
        Rock,
        Fire
    }
    /// <summary>
    /// 敌人技能触发类型
    /// </summary>
    public enum EnemySkillTriggerType
    {
        /// <summary>
        /// Numbering starts at 1. default(EnemySkillTriggerType) is 0, which has no name, so an
        /// unassigned field matches none of these cases.
        /// </summary>
        Tick = 1,
        NearDeath = 2,
        Target = 3
    }
    /// <summary>
    /// 敌人技能类型
    /// </summary>
    public enum EnemySkillType
    {
        /// <summary>
        /// Combat=0 is what an unset field holds.
        /// </summary>
        Combat = 0,
        Call = 1,
    }
    /// <summary>
    /// 敌人阶段类型
    /// </summary>
    public enum EnemyStageType
    {
        /// <summary>
        /// 任意阶段
        /// </summary>
        Any,
        /// <summary>
        /// 第一阶段
        /// </summary>
        First,
        /// <summary>
        /// 第二阶段
        /// </summary>
        Second,
        /// <summary>
        /// 第三阶段
        /// </summary>
        Third,
        /// <summary>
        /// 第四阶段
        /// </summary>
        Fourth,
    }
    /// <summary>
    /// 游戏道具类型
    /// </summary>
    public enum GamePropsType : int
    {
        /// <summary>
        /// 主动类
        /// </summary>
        Active = 1,
        /// <summary>
        /// 被动类
        /// </summary>
        Passive = 2,
        /// <summary>
        /// 面具类
        /// </summary>
        Mask = 3,
        /// <summary>
        /// 特殊类
        /// </summary>
        Special = 4,
        /// <summary>
        /// Numbering continues explicitly from Special=4. Like the rest of this enum it starts at
        /// 1, so 0 has no name.
        /// </summary>
        Servant = 5,
        Hanaroku = 6,

    }
    /// <summary>
    /// Left=0 and Right=1 differ from DirectionType, where Left=1 and Right=2. Convert between the
    /// two by name, not by casting.
    /// </summary>
    public enum HorizontalDirectionType
    {
        Left,
        Right
    }
    /// <summary>
    /// 钥匙类型
    /// </summary>
    public enum KeyType
    {
        /// <summary>
        /// Implicit ordinals 0 to 3. Each Double variant directly follows its single key.
        /// </summary>
        Gold,
        GoldDouble,
        Silver,
        SilverDouble
    }
    /// <summary>
    /// 层mask类型
    /// </summary>
    [Flags]
    public enum LayerMaskType : int
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default = 1,
        /// <summary>
        /// 玩家
        /// </summary>
        Player = 131072,
        /// <summary>
        /// Each single member sets bit N for the matching layer index, as Unity layer masks do.
        /// Enemy = 1&lt;&lt;14 = 16384 matches LayerType.Enemy=14, Bullet 1&lt;&lt;15, Props
        /// 1&lt;&lt;16, Player 1&lt;&lt;17, Terrain 1&lt;&lt;10, Edge 1&lt;&lt;21, Default
        /// 1&lt;&lt;0. The combined members are sums: EnemyAndDefault 2113537 = Edge 2097152 +
        /// Enemy 16384 + Default 1, and PlayerAndDefault 2228225 = Edge + Player 131072 + Default,
        /// so both include Edge.
        /// </summary>
        Enemy = 16384,
        /// <summary>
        /// 262144 = 1&lt;&lt;18, the bit for LayerType.Servant=18. A layer index change in
        /// LayerType must be mirrored here and in every combined value.
        /// </summary>
        Servant = 262144,
        /// <summary>
        /// 道具
        /// </summary>
        Props = 65536,
        /// <summary>
        /// 地形
        /// </summary>
        Terrain = 1024,
        /// <summary>
        /// 子弹
        /// </summary>
        Bullet = 32768,
        /// <summary>
        /// 场景地图边缘
        /// </summary>
        Edge = 2097152,

        /// <summary>
        /// 默认,场景地图边缘
        /// </summary>
        DefaultAndEdge = 2097153,
        /// <summary>
        /// 玩家,默认
        /// </summary>
        PlayerAndDefault = 2228225,
        /// <summary>
        /// 敌人和默认
        /// </summary>
        EnemyAndDefault = 2113537,

    }
    /// <summary>
    /// 图层类型
    /// </summary>
    public enum LayerType : int
    {
        /// <summary>
        /// 敌人
        /// </summary>
        Enemy = 14,
        /// <summary>
        /// 子弹
        /// </summary>
        Bullet = 15,
        /// <summary>
        /// 道具
        /// </summary>
        Props = 16,
        /// <summary>
        /// 玩家
        /// </summary>
        Player = 17,
        /// <summary>
        /// 随从
        /// </summary>
        Servant = 18,

        /// <summary>
        ///场景装饰
        /// </summary>
        Decoration = 19,
        /// <summary>
        /// 镜子
        /// </summary>
        Mirror = 20,
        /// <summary>
        /// 玩家子弹
        /// </summary>
        PlayerBullet = 24
    }
    /// <summary>
    /// None is 0, so an unset field means no magic movement.
    /// </summary>
    public enum MagicMoveType
    {
        None,
        LeftRight,
        UpDown,
        CircularClockwise,
        CircularCounterClockwise

    }
    /// <summary>
    /// Normal=0 is the only value, so every unset field is Normal.
    /// </summary>
    public enum MoveType : int
    {
        /// <summary>
        /// 普通
        /// </summary>
        Normal = 0
    }
    /// <summary>
    /// Horizontal=0, Vertical=1.
    /// </summary>
    public enum OrientationType
    {
        Horizontal,
        Vertical
    }
    //传送门类型
    public enum PortalGateType
    {
        /// <summary>
        /// 前一
        /// </summary>
        Preview = 1,
        /// <summary>
        /// 下一个
        /// </summary>
        Next = 2
    }

    /// <summary>
    /// AttackDefenseSpeed is a separate value, 4. This enum is not [Flags], and
    /// Attack|Defense|Speed would give 3 (Speed), not this member.
    /// </summary>
    public enum PropsMainEffectType
    {
        /// <summary>
        /// 无
        /// </summary>
        None,
        /// <summary>
        /// 攻击
        /// </summary>
        Attack,
        /// <summary>
        /// 防御
        /// </summary>
        Defense,
        /// <summary>
        /// 速度
        /// </summary>
        Speed,
        /// <summary>
        /// 攻击防御速度
        /// </summary>
        AttackDefenseSpeed
    }
    /// <summary>
    /// 道具出现地点
    /// </summary>
    public enum PropsMakePlaceType
    {
        /// <summary>
        /// 宝箱（金）
        /// </summary>
        GoldTreasure,
        /// <summary>
        /// 宝箱（银）
        /// </summary>
        SilverTreasure,
        /// <summary>
        /// 宝箱（铜）
        /// </summary>
        CuTreasure,
        /// <summary>
        /// 商店
        /// </summary>
        Shop,
        /// <summary>
        /// 道具房
        /// </summary>
        PropsRoom,
        /// <summary>
        /// 测试房
        /// </summary>
        DebugRoom
    }
    /// <summary>
    /// 远程战斗类型
    /// </summary>
    public enum RangeCombatType
    {
        /// <summary>
        /// 普通攻击
        /// </summary>
        PlayerTwice,
        /// <summary>
        /// Implicit ordinals continue from PlayerTwice=0 to BossRednaxela=7. Add new kinds at the
        /// end.
        /// </summary>
        PlayerMirror,
        EnemyNormal,
        BossNormal,
        EnemyMuilt,
        SceneOrgans,
        FireBaby,
        BossRednaxela
    }
    /// <summary>
    /// 射击类型
    /// </summary>
    public enum RangeShotType
    {
        /// <summary>  
        /// 环形
        /// </summary>
        Circle,
        /// <summary>
        /// 直线
        /// </summary> 
        Linear,
        /// <summary>
        /// 多连直线
        /// </summary>
        Nway,
        /// <summary>
        /// NWay追踪
        /// </summary>
        NwayLockOn,
        /// <summary>
        /// 随机
        /// </summary>
        Random,
        /// <summary>
        /// 螺旋
        /// </summary>
        RandomSprial,
        /// <summary>
        /// 螺旋追踪
        /// </summary>
        RandomSprialLockOn,
        /// <summary>
        /// 多种螺旋
        /// </summary>
        RandomSprialMulti,
        /// <summary>
        /// 水平波动子弹直线
        /// </summary>
        SinWaveBulletNway,
        /// <summary>
        /// 水平波动子弹 NWay追踪
        /// </summary>
        SinWaveBulletNwayLockOn,
        /// <summary>
        /// 追踪
        /// </summary>
        Homing,
        /// <summary>
        /// Ordinals continue after Homing=10: LH_FIRE=11 up to FatherRednaxelaRandomSprial=15.
        /// Inserting earlier shifts every value after it.
        /// </summary>
        LH_FIRE,
        PlayerRandomSprial,
        SpiralMultiShot,
        SpiralShot,
        FatherRednaxelaRandomSprial
    }
    /// <summary>
    /// 远程攻击形态
    /// </summary>
    public enum RangeType : int
    {
        /// <summary>
        /// 360
        /// </summary>
        Cycle = 0,
        /// <summary>
        /// 直线
        /// </summary>
        Line = 1,
        /// <summary>
        /// 全方向
        /// </summary>
        Full = 2,
    }
    /// <summary>
    /// 关卡类型
    /// </summary>
    public enum SceneLevelType
    {
        /// <summary>
        /// 表庭院
        /// </summary>
        Garden = 0,
        /// <summary>
        /// 图书馆
        /// </summary>
        Library = 1,
        /// <summary>
        /// 冥河
        /// </summary>
        Styx = 2,
        /// <summary>
        /// 坑
        /// </summary>
        Pit = 3,
        /// <summary>
        /// 教堂
        /// </summary>
        Cathedral = 4,
    }
    /// <summary>
    /// 灵魂类型
    /// </summary>
    public enum SoulType
    {
        /// <summary>
        /// Single souls are even and their DOUBLE variants are the following odd number.
        /// </summary>
        HP = 0,
        DOUBLE_HP = 1,
        MP = 2,
        DOUBLE_MP = 3
    }
    /// <summary>
    /// Implicit ordinals Environmental=0 to NPC=3.
    /// </summary>
    public enum SoundType
    {
        /// <summary>
        /// 环境音
        /// </summary>
        Environmental,
        /// <summary>
        /// UI声音
        /// </summary>
        UI,
        /// <summary>
        /// 技能音效
        /// </summary>
        Skill,
        /// <summary>
        /// NPC音效
        /// </summary>
        NPC
    }
    /// <summary>
    /// 特殊游戏道具类型
    /// </summary>
    public enum SpecialGamePropsType : int
    {
        /// <summary>
        /// Starts at 1, so 0 has no name and is what an unset field holds.
        /// </summary>
        Gold = 1,
        Bomb = 2,
        BombExplosion = 3
    }
    /// <summary>
    /// 属性类型
    /// </summary>
    public enum StatType
    {
        /// <summary>
        /// STAT_INT=0 is the default.
        /// </summary>
        STAT_INT = 0,
        STAT_FLOAT = 1
    }
    /// <summary>
    /// 状态清除类型
    /// </summary>
    public enum StatusClearType
    {
        /// <summary>
        /// 没有
        /// </summary>
        None = 0,
        /// <summary>
        /// 超时
        /// </summary>
        Timeout = 1,
        /// <summary>
        /// 操作
        /// </summary>
        Operation = 2,
        /// <summary>
        /// 伤害
        /// </summary>
        Damage = 3
    }
    /// <summary>
    /// 状态宿主类型
    /// </summary>
    public enum StatusHostType
    {
        /// <summary>
        /// All=0 is what an unset host field holds.
        /// </summary>
        All = 0,
        /// <summary>
        /// 玩家
        /// </summary>
        Player = 1,
        Enemy = 2,
        MoveingChar = 3//所有可以移动的角色
    }
    /// <summary>
    /// 状态触发类型
    /// </summary>
    public enum StatusTriggerType
    {
        /// <summary>
        ///  帧
        /// </summary>
        Tick = 0,
        /// <summary>
        /// Dead and Alway carry fixed numbers 1 and 2. Renumbering changes what stored trigger
        /// values mean.
        /// </summary>
        Dead = 1,
        Alway = 2,
        /// <summary>
        /// 场景改变
        /// </summary>
        SceneChanged = 3,
        Moving = 4 //移动中
    }
    /// <summary>
    /// 状态类型
    /// </summary>
    public enum StatusType
    {
        /// <summary>
        /// Every member has an explicit number 0 to 16 with no gaps. A new status should take 17
        /// rather than reuse a number.
        /// </summary>
        ShiHua = 0,
        Poison = 1,
        Fly = 2,
        /// <summary>
        /// 沉默
        /// </summary>
        Silence = 3,

        Regenerate = 4,
        ComeBackToLife = 5,
        Sleep = 6,
        Fire = 7,
        Cupid = 8,
        Chaos = 9,

        /// <summary>
        /// 恐惧
        /// </summary>
        Fear = 10,

        Slow = 11,
        God = 12,
        Separate = 13,
        AddHealth = 14,//增加血量
        AddAttack = 15,//增加攻击力
        AddSoul = 16
    }

    /// <summary>
    /// 宝箱类型
    /// </summary>
    public enum TreasureType
    {
        /// <summary>
        /// Implicit ordinals Gold=0, Silver=1, Iron=2.
        /// </summary>
        Gold,
        Silver,
        Iron
    }
    /// <summary>
    /// Implicit ordinals where each name's trailing number equals its value, e.g. BC_ACH_D_0=0 and
    /// BC_ACH_GFR_152=152. The letter parts repeat (BC_ACH_T_10, BC_ACH_T_25), so only the number
    /// keeps names unique. Append new entries with the next number so names and values stay
    /// aligned.
    /// </summary>
    public enum AchievementType
    {
        /// <summary>
        /// Deadly Deal
        /// </summary>
        BC_ACH_D_0,
        /// <summary>
        /// Ancient Horn
        /// </summary>
        BC_ACH_AH_1,
        /// <summary>
        /// An Evil Eye
        /// </summary>
        BC_ACH_AE_2,
        /// <summary>
        /// Shield
        /// </summary>
        BC_ACH_S_3,
        /// <summary>
        /// Blue Team Key
        /// </summary>
        BC_ACH_BTK_4,
        /// <summary>
        /// Elevator
        /// </summary>
        BC_ACH_E_5,
        /// <summary>
        /// Deadline Documents
        /// </summary>
        BC_ACH_D_6,
        /// <summary>
        /// Apple of Rotting
        /// </summary>
        BC_ACH_AOR_7,
        /// <summary>
        /// Vitamin Biscuit
        /// </summary>
        BC_ACH_VB_8,
        /// <summary>
        /// Zantetsuken Card
        /// </summary>
        BC_ACH_ZC_9,
        /// <summary>
        /// Tibialis Thermometer
        /// </summary>
        BC_ACH_T_10,
        /// <summary>
        /// Calm Aloe
        /// </summary>
        BC_ACH_CA_11,
        /// <summary>
        /// CANDY
        /// </summary>
        BC_ACH_CA_12,
        /// <summary>
        /// Magnet Herb
        /// </summary>
        BC_ACH_MH_13,
        /// <summary>
        /// Showy Wing
        /// </summary>
        BC_ACH_SW_14,
        /// <summary>
        /// Over Turn Cola
        /// </summary>
        BC_ACH_OT_15,
        /// <summary>
        /// FREEZE
        /// </summary>
        BC_ACH_F_16,
        /// <summary>
        /// To the spice
        /// </summary>
        BC_ACH_TGS_17,
        /// <summary>
        /// Quartz
        /// </summary>
        BC_ACH_Q_18,
        /// <summary>
        /// Angels Ladder
        /// </summary>
        BC_ACH_A_19,
        /// <summary>
        /// Scary old telephone
        /// </summary>
        BC_ACH_SOT_20,
        /// <summary>
        /// VAMPIRE'S DRINK
        /// </summary>
        BC_ACH_VD_21,
        /// <summary>
        /// Laboratory fume cupboard
        /// </summary>
        BC_ACH_LFC_22,
        /// <summary>
        /// Mysterious ampoule solution calculation
        /// </summary>
        BC_ACH_MASC_23,
        /// <summary>
        /// Body-shaped stone
        /// </summary>
        BC_ACH_BSST_24,
        /// <summary>
        /// Torus Magnetic Ring
        /// </summary>
        BC_ACH_T_25,
        /// <summary>
        /// Fake SP
        /// </summary>
        BC_ACH_FS_26,
        /// <summary>
        /// Instant Crutches
        /// </summary>
        BC_ACH_IC_27,
        /// <summary>
        /// Summaries end here. From this member on, only the trailing number ties a name to its
        /// value.
        /// </summary>
        BC_ACH_TH_28,
        BC_ACH_MOLK_29,
        BC_ACH_MOS_30,
        BC_ACH_MOC_31,
        BC_ACH_MOP_32,
        BC_ACH_LPN_33,
        BC_ACH_BG_34,
        BC_ACH_PB_35,
        BC_ACH_RP_36,
        BC_ACH_MH_37,
        BC_ACH_SG_38,
        BC_ACH_BPMR_39,
        BC_ACH_MB_40,
        BC_ACH_C_41,
        BC_ACH_HM_42,
        BC_ACH_EB_43,
        BC_ACH_ES_44,
        BC_ACH_NB_45,
        BC_ACH_POL_46,
        BC_ACH_MOA_47,
        BC_ACH_EOL_48,
        BC_ACH_AWTOL_49,
        BC_ACH_N_50,
        BC_ACH_TWW_51,
        BC_ACH_OOT_52,
        BC_ACH_D_53,
        BC_ACH_MON_54,
        BC_ACH_MOH_55,
        BC_ACH_A_56,
        BC_ACH_T_57,
        BC_ACH_G_58,
        BC_ACH_C_59,
        BC_ACH_L_60,
        BC_ACH_V_61,
        BC_ACH_L_62,
        BC_ACH_S_63,
        BC_ACH_S_64,
        BC_ACH_C_65,
        BC_ACH_A_66,
        BC_ACH_P_67,
        BC_ACH_O_68,
        BC_ACH_MOP_69,
        BC_ACH_MOP_70,
        BC_ACH_TTC_71,
        BC_ACH_ED_72,
        BC_ACH_SC_73,
        BC_ACH_B_74,
        BC_ACH_T_75,
        BC_ACH_S_76,
        BC_ACH_TBL_77,
        BC_ACH_VT_78,
        BC_ACH_DC_79,
        BC_ACH_TBOC_80,
        BC_ACH_APS_81,
        BC_ACH_TWM_82,
        BC_ACH_FT_83,
        BC_ACH_B_84,
        BC_ACH_Z_85,
        BC_ACH_T_86,
        BC_ACH_ALGU_87,
        BC_ACH_M_88,
        BC_ACH_OAB_89,
        BC_ACH_FK_90,
        BC_ACH_LSC_91,
        BC_ACH_CT_92,
        BC_ACH_SS_93,
        BC_ACH_QS_94,
        BC_ACH_HU_95,
        BC_ACH_JP_96,
        BC_ACH_ZJFM_97,
        BC_ACH_HOH_98,
        BC_ACH_BOH_99,
        BC_ACH_COZ_100,
        BC_ACH_LP_101,
        BC_ACH_TLOB_102,
        BC_ACH_G_103,
        BC_ACH_L_104,
        BC_ACH_C_105,
        BC_ACH_A_106,
        BC_ACH_C_107,
        BC_ACH_S_108,
        BC_ACH_B_109,
        BC_ACH_M_110,
        BC_ACH_B_111,
        BC_ACH_L_112,
        BC_ACH_A_113,
        BC_ACH_L_114,
        BC_ACH_G_115,
        BC_ACH_W_116,
        BC_ACH_C_117,
        BC_ACH_D_118,
        BC_ACH_B_119,
        BC_ACH_P_120,
        BC_ACH_B_121,
        BC_ACH_R_122,
        BC_ACH_S_123,
        BC_ACH_A_124,
        BC_ACH_E_125,
        BC_ACH_R_126,
        BC_ACH_B_127,
        BC_ACH_X_128,
        BC_ACH_B_129,
        BC_ACH_S_130,
        BC_ACH_A_131,
        BC_ACH_Y_132,
        BC_ACH_S_133,
        BC_ACH_M_134,
        BC_ACH_F_135,
        BC_ACH_H_136,
        BC_ACH_Q_137,
        BC_ACH_Y_138,
        BC_ACH_W_139,
        BC_ACH_B_140,
        BC_ACH_D_141,
        BC_ACH_L_142,
        BC_ACH_G_143,
        BC_ACH_R_144,
        BC_ACH_T_145,
        BC_ACH_T_146,
        BC_ACH_F_147,
        BC_ACH_T_148,
        BC_ACH_C_149,
        BC_ACH_K_150,
        BC_ACH_BA_151,
        BC_ACH_GFR_152

    }
}
