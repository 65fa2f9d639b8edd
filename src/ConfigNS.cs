// 配置命名空间 (KPaiDui, KSpd, KView, KSheBei 引用)
namespace ConfigNS
{
}
