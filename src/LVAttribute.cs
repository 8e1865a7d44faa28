// 4 个脚本 using 这个命名空间, 但没有用到其中任何东西。
namespace LVAttribute
{
}
