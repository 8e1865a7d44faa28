using UnityEngine;
using Xunit;

/// <summary>
/// 延迟调用: DelayToInvoke 的协程在帧循环上等够游戏时间后才执行动作, 且只执行一次
/// </summary>
public class DelayToInvokeTests
{
    [Fact]
    public void ActionRunsOnceAfterItsDelay()
    {
        TestWorld.Play(() =>
        {
            TestWorld.Start();
            int calls = 0;
            var host = new GameObject("host").AddComponent<DelayToInvoke>();
            host.StartCoroutine(DelayToInvoke.DelayToInvokeDo(() => calls++, 1f));

            EngineLoop.RunSeconds(0.9f);
            Assert.Equal(0, calls);
            EngineLoop.RunSeconds(0.5f);
            Assert.Equal(1, calls);
        });
    }
}
