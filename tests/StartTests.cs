using UnityEngine;
using Xunit;

public class StartTests
{
    public StartTests() { EngineHost.Reset(); }

    // Job 17: a screen view on start with the day, and an event with the scene prefix and day.
    [Fact]
    public void AnalyticsTrackerSendsScreenAndEventsWithPrefixAndDay()
    {
        EngineHost.BuildScene("Game2", () =>
        {
            Stage.Make("Day").With<SetPrefsDay>(d => d.dayToSet = 3);
            Stage.Make("Tracker").With<AnaltyicsAutoTracker>(t =>
            {
                typeof(AnaltyicsAutoTracker).GetField("screenName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(t, "/jogo");
                typeof(AnaltyicsAutoTracker).GetField("appendDay_start", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(t, true);
            });
        });
        EngineHost.Frame();
        AnaltyicsAutoTracker.GameplayEvent("/pausa", true, true);
        AnaltyicsAutoTracker.ButtonEvent("/jogar");

        Assert.Equal(new[] { "Analytics screen: /jogo/dia-3", "Analytics event: gameplay /jogo/pausa/dia-3", "Analytics event: botoes /jogar" }, Stage.Analytics());
    }
}
