/*
 * Product package codes, each carrying a FeatureDisplay attribute with its display name. Values
 * are explicit and do not follow declaration order, so reordering members leaves their numbers
 * unchanged. The compiler accepts duplicate values, so a new member needs an unused number;
 * otherwise two names share one value and converting back cannot tell them apart.
 */
namespace QUAVADOR.DotNetUtils.Configration
{
    /// <summary>
    /// 企业版产品包
    /// </summary>
    public enum ProductEnum
    {
        [FeatureDisplay("三维建筑设计软件")]
        TSRA = 1,

        [FeatureDisplay("三维结构设计软件")]
        TSRS = 2,

        [FeatureDisplay("钢筋算量软件")]
        TSCC = 3,

        [FeatureDisplay("数据中心平台")]
        TSDCP = 6,

        [FeatureDisplay("三维钢筋软件")]
        TS3DSR = 11,

        [FeatureDisplay("族库管理平台")]
        TSRFA=9,

        [FeatureDisplay("打印备份管理系统")]
        TSPBBC = 13,

        [FeatureDisplay("设计资源管理系统")]
        TSDRM = 12,

        [FeatureDisplay("三维砼结构施工图软件")]
        TSPTREVIT = 4,

        [FeatureDisplay("三维钢结构施工图软件")]
        T3PTREVIT = 5,

        [FeatureDisplay("新钢筋算量软件")]
        NEWTSCC = 7, 

        [FeatureDisplay("ContosoBIM公用模块")]
        TSCOM = 15,

        /// <summary>
        /// Building-services products use the range 101 to 105 and are declared out of numeric
        /// order.
        /// </summary>
        [FeatureDisplay("三维电气设计软件")]
        TSRE = 103,

        [FeatureDisplay("三维暖通设计软件")]
        TSRM = 102,

        [FeatureDisplay("三维给排水设计软件")]
        TSRP = 101,

        [FeatureDisplay("MEP数据导出")]
        TSRMEP = 104,

        [FeatureDisplay("MEP计算")]
        TSRMEPCALC = 105,

        [FeatureDisplay("钢结构住宅产业化")]
        TSCSI = 16,

        [FeatureDisplay("BIM协同管理平台")]
        TS3DCM = 8,

        [FeatureDisplay("单层工业厂房")]
        TSCF = 10,

        [FeatureDisplay("住宅产业化")]
        TSCHI = 17,

        [FeatureDisplay("管道院项目")]
        TSCPP = 18,

        [FeatureDisplay("自动导荷载系统")]
        TSFJS = 19,

        [FeatureDisplay("地下特殊结构设计")]
        TSIPS = 20,

        [FeatureDisplay("建筑结构协同")]
        TSJZXT = 30,

        [FeatureDisplay("管道院")]
        TSSP = 305,
    }
}
