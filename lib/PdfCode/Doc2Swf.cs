// 命名空间 PdfCode.Doc2Swf (文档转 SWF): 代码只 using 它, 不用其中的类
namespace PdfCode.Doc2Swf
{
}
