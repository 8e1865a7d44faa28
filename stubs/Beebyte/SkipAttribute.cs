// 替身: Beebyte Obfuscator 的 [Skip] 特性 (混淆时跳过该类)。这里不混淆, 只是特性。
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All)]
    public class SkipAttribute : Attribute { }
}
