// 命名空间 Obvavo.Filters 和 Obvavo.Models: 代码 (DingyueController) 只 using 它们, 不用其中的类
namespace Obvavo.Filters
{
}

namespace Obvavo.Models
{
}
