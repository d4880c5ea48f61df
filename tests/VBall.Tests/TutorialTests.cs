/*
 * Drives the whole tutorial in one xUnit test by passing ordered command strings to Do and
 * checking with Saw for each stage's tutorial text. Every batch depends on the state the previous
 * batch leaves, so the steps cannot be reordered.
 */
using Xunit;

public class TutorialTests : GameTest
{
    // Job 9: from Click_Tut through tossing, serving through both shaded areas, moving through the
    // green area, blocking and returns, to "Well done".
    [Fact]
    public void TutorialRunsFromTheTossToWellDone()
    {
        ToMenu();
        Do("click Click_Tut", "wait 4", "click Click_NextTut", "click Click_NextTut",
            "tap 400 200", "wait 1.5", "swipe 400 300 400 100");
        Assert.True(Saw("[text] tutText: Nice!"));
        // Two serves, each touching tutServe1 or tutServe2 and then tutServe3, come before the
        // Perfect message is expected.
        Do("click Click_NextTut", "click Click_NextTut",
            "tap 400 200", "wait 0.8", "swipe 300 100 200 300", "touch ball tutServe1", "touch ball tutServe3",
            "tap 400 200", "wait 0.8", "swipe 500 100 600 300", "touch ball tutServe2", "touch ball tutServe3");
        Assert.True(Saw("[text] tutText: Perfect! now let's talk about movement"));
        Do("click Click_NextTut", "drag 300 200 300 200 0.2", "touch player tutServe4");
        Assert.True(Saw("[text] tutText: Great! when returning, simply MOVE to the ball to automatically make a block"));
        Do("click Click_NextTut", "click Click_NextTut", "click Click_NextTut", "wait 1.3", "touch ball oppTrigger",
            "wait 1.5", "touch ball hitzone", "wait 0.8", "swipe 400 100 400 300", "touch ball score");
        // Three opponent points, each ending on score_opp, must not finish the tutorial, as the
        // next assertion checks.
        for (int i = 0; i < 3; i++)
            Do("wait 1.3", "touch ball oppTrigger", "wait 1", "touch ball score_opp");
        Assert.False(Saw("[text] tutText: Well done, you are ready to win some matches!"));
        // The final message is expected after this return touches hitzone and then score.
        Do("wait 1.3", "touch ball oppTrigger", "wait 1.4", "touch ball hitzone", "wait 0.8", "swipe 400 100 400 300", "touch ball score");
        Assert.True(Saw("[text] tutText: Well done, you are ready to win some matches!"));
    }
}
