/*
 * The tests build a Scene, drive it with the UI manager's start and pause calls, Engine.Step and
 * the scene's Fit and Check, and then read texts, lives, lamps, lights and the forms on the line.
 * xUnit creates a new GameTests for every test, so each test gets its own Scene. Dispose unloads
 * the engine so that only the current scene's objects and coroutines run. Shapes forces the kind
 * of robot spawned: 99 for every threshold gives complete robots of form 8, and -1 for every
 * threshold gives the hard form 0.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static singletons and a static event: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable
{
    readonly Scene scene = new Scene();

    public void Dispose()
    {
        // Without this, the previous test's objects and coroutines would stay in the engine's
        // static lists and keep running.
        Engine.Unload();
    }

    // Thresholds of the random shape: complete, easy and normal pieces.
    void Shapes(int complete, int easy, int normal)
    {
        Scene.Set(scene.spawner, "valueForComplete", complete);
        Scene.Set(scene.spawner, "valueForEasyPieces", easy);
        Scene.Set(scene.spawner, "valueForNormalPieces", normal);
    }

    /// <summary>
    /// Gives the index of the first lit light, or -1 when none is lit.
    /// </summary>
    int LitLight => Array.FindIndex(scene.pianola.lights, light => light.activeSelf);

    /// <summary>
    /// A robot must be on the line, because with none Fit does nothing and this loop never ends.
    /// The extra frame lets the per-frame end check see lives at 0.
    /// </summary>
    void EndGameByWrongFits()
    {
        while (scene.game.lives > 0)
        {
            scene.Fit(scene.left);
        }
        Engine.Step(0.1f);
    }

    [Fact]
    public void GameOneStartsAndEachRobotSpeedsUpTheLineDownToTheFloor()
    {
        scene.spawner.robotWaves[0].WaveDelay = 2.5f;
        scene.ui.StartGameOne();
        Assert.Equal("G1", scene.ui.gameTypeTxt.text);
        Assert.Equal(-2, scene.player.transform.position.x);
        Assert.Contains("fade", scene.ui.anim.triggers);
        Assert.False(scene.game.isPaused);

        // At 3.9 s the line is still empty, and the first robot arrives in the frame that reaches
        // 4 s.
        Engine.Step(3.9f);
        Assert.Empty(scene.Line);
        Engine.Step(0.1f);
        Assert.Equal(2.34f, scene.spawner.activeRobots.Single().moveDelay, 3);
        Engine.Step(2.4f);
        Assert.Equal(2, scene.Line.Length);
        Assert.All(scene.spawner.activeRobots, robot => Assert.Equal(2.3f, robot.moveDelay));
    }

    [Fact]
    public void NextWaveComesOnceTheLastHasLeftTheLine()
    {
        // With every threshold at 99, every robot is complete, so each Check passes and scores.
        // Three checks empty the wave, and the next wave's first robot follows within 4.1 s.
        Shapes(99, 99, 99);
        scene.ui.StartGameOne();
        Engine.Step(30);
        Assert.Equal(new[] { 8, 8, 8 }, scene.Line);

        scene.Check();
        scene.Check();
        scene.Check();
        Assert.Equal("3", scene.ui.scoreTXT.text);
        Engine.Step(4.1f);
        Assert.Single(scene.Line);
    }

    /// <summary>
    /// The thresholds are tried in this order: complete, easy, normal, and then hard when all of
    /// them are -1.
    /// </summary>
    [Theory]
    [InlineData(99, 99, 99, new[] { 8 })]
    [InlineData(-1, 99, 99, new[] { 4, 5, 7 })]
    [InlineData(-1, -1, 99, new[] { 2, 3, 6 })]
    [InlineData(-1, -1, -1, new[] { 0 })]
    public void RandomShapeFollowsTheThresholds(int complete, int easy, int normal, int[] forms)
    {
        Shapes(complete, easy, normal);
        scene.ui.StartGameOne();
        Engine.Step(4);
        Assert.Contains(scene.Line.Single(), forms);
    }

    [Fact]
    public void PartsTurnTheRobotIntoItsFittedForms()
    {
        Shapes(-1, -1, -1);
        scene.ui.StartGameOne();
        Engine.Step(4);
        var robot = scene.spawner.activeRobots[0].transform;

        // The forms go from 0 to 9 with the left arm, to 14 with the right arm and to 15 with the
        // head. Form 15 is one of the two forms the checker passes.
        scene.Fit(scene.left);
        Assert.Equal(new[] { 9 }, scene.Line);
        Assert.False(robot.GetChild(0).gameObject.activeSelf);
        Assert.True(robot.GetChild(9).gameObject.activeSelf);
        scene.Fit(scene.right);
        Assert.Equal(new[] { 14 }, scene.Line);
        scene.Fit(scene.head);
        Assert.Equal(new[] { 15 }, scene.Line);
        Assert.True(robot.GetChild(15).gameObject.activeSelf);
        Assert.Equal(3, scene.game.lives);
        scene.Check();
        Assert.Equal("1", scene.ui.scoreTXT.text);
    }

    [Fact]
    public void WrongFitCostsALifeWhileNoCaseOrAnUntaggedColliderChangesNothing()
    {
        Shapes(-1, -1, -1);
        scene.ui.StartGameOne();
        Engine.Step(4);

        // The first left arm turns form 0 into 9. The second is a wrong fit, which takes lives
        // from 3 to 2, writes the first mark and plays the Error sound.
        scene.Fit(scene.left);
        scene.Fit(scene.left);
        Assert.Equal(2, scene.game.lives);
        Assert.Equal("x", scene.ui.failedRobotX[0].text);
        Assert.True(AudioManager.instance.sounds[0].isPlaying);

        // A left arm on form 14 is asserted to change nothing, and so is the head receiving the
        // left arm's untagged collider.
        scene.Fit(scene.right);
        scene.Fit(scene.left);
        scene.head.gameObject.SendMessage("OnTriggerEnter2D", scene.left.GetComponent<Collider2D>());
        Assert.Equal(new[] { 14 }, scene.Line);
        Assert.Equal(2, scene.game.lives);
        Assert.Equal("", scene.ui.failedRobotX[1].text);
    }

    [Fact]
    public void UnfinishedRobotsFailTheCheckerUntilTheGameIsOver()
    {
        Shapes(-1, -1, -1);
        scene.ui.StartGameOne();
        // Three robots are on the line after 10 s. The exit removes the first, leaving two.
        Engine.Step(10);
        var robot = scene.FirstRobot;

        scene.checker.gameObject.SendMessage("OnTriggerEnter2D", robot);
        Engine.Step(0.1f);
        Assert.True(scene.ui.lightsArray[0].gameObject.activeSelf);
        Assert.False(scene.ui.lightsArray[1].gameObject.activeSelf);
        Assert.Equal(2, scene.game.lives);
        Assert.Equal("x", scene.ui.failedRobotX[0].text);
        scene.checker.gameObject.SendMessage("OnTriggerExit2D", robot);
        Engine.Step(0.1f);
        Assert.True(scene.ui.lightsArray[1].gameObject.activeSelf);
        Assert.False(scene.ui.lightsArray[0].gameObject.activeSelf);
        Assert.Equal(2, scene.Line.Length);

        // Each of these fails and costs a life, taking lives from 2 to 0. Check's trailing frames
        // let the end check run, so the game is over right after the second. The score stays 0,
        // which does not beat the highscore of 0, so no highscore text shows.
        scene.Check();
        Assert.False(scene.game.gameEnded);
        scene.Check();
        Assert.True(scene.game.gameEnded);
        Assert.False(scene.game.gameIsRunning);
        Assert.True(scene.ui.gameOverTxt.gameObject.activeSelf);
        Assert.False(scene.ui.newHighscoreTxt.gameObject.activeSelf);
        Assert.Equal("0", scene.ui.scoreTXT.text);
    }

    [Fact]
    public void WrongFitsEndTheGameAtTheNextFrameWithANewHighscore()
    {
        Shapes(99, 99, 99);
        scene.ui.StartGameOne();
        Engine.Step(7);
        // One passing check makes the score 1, which later beats the highscore. The three left
        // arms on form 8 are all wrong fits, but GameEnd comes only from the per-frame check, so
        // the game ends one frame later.
        scene.Check();

        scene.Fit(scene.left);
        scene.Fit(scene.left);
        scene.Fit(scene.left);
        Assert.False(scene.game.gameEnded);
        Engine.Step(0.1f);
        Assert.True(scene.game.gameEnded);
        Assert.True(scene.ui.gameOverTxt.gameObject.activeSelf);
        Assert.True(scene.ui.newHighscoreTxt.gameObject.activeSelf);
    }

    [Fact]
    public void GameOneAfterGameOverStartsAfresh()
    {
        scene.ui.StartGameOne();
        Engine.Step(10);
        EndGameByWrongFits();
        Engine.Step(5);
        // A light lit by hand shows that the restart turns every light off.
        scene.pianola.lights[2].SetActive(true);

        scene.ui.StartGameOne();
        Assert.Equal(3, scene.game.lives);
        Assert.Equal("0", scene.ui.scoreTXT.text);
        Assert.All(scene.ui.failedRobotX, mark => Assert.Equal("", mark.text));
        Assert.Empty(scene.Line);
        Assert.False(scene.ui.gameOverTxt.gameObject.activeSelf);
        Assert.Equal(-1, LitLight);
        Engine.Step(4);
        Assert.Single(scene.Line);
        // Ending within one frame proves the restart started the end check again.
        scene.game.lives = 0;
        Engine.Step(0.1f);
        Assert.True(scene.game.gameEnded);
    }

    [Fact]
    public void GameTwoPlaysTheMapsAndBringsRobotsAtItsOwnDelay()
    {
        scene.ui.StartGameTwo();
        Assert.Equal("G2", scene.ui.gameTypeTxt.text);
        // The light is sampled every 6.5 s, the lights' delay, starting with the one lit at start.
        var lit = new[] { LitLight };
        for (int i = 0; i < 7; i++)
        {
            Engine.Step(6.5f);
            lit = lit.Append(LitLight).ToArray();
        }
        Assert.Equal(new[] { 0, 1, 2, 3, 3, 1, 2, 0 }, lit);
        Assert.Equal(2, scene.Line.Length);
        Assert.All(scene.spawner.activeRobots, robot => Assert.Equal(5.0f, robot.moveDelay));
    }

    [Fact]
    public void GameTwoAfterGameOverResetsTheLightsAndDelays()
    {
        scene.ui.StartGameTwo();
        Engine.Step(15);
        EndGameByWrongFits();
        Engine.Step(10);
        scene.spawner.delayForGameTwoLights = 2.5f;
        scene.spawner.delayForGameTwoRobots = 2.5f;

        // The restart lights light 0 at once and moves index to 1. It also sets the lights' delay
        // back to 6.5 s, ignoring the 2.5 s written above. The robots come at 2 s and then 5 s
        // later.
        scene.ui.StartGameTwo();
        Assert.Equal(0, LitLight);
        Assert.Equal(1, scene.pianola.index);
        Assert.Equal(0, scene.pianola.currentMapIndex);
        Assert.Equal(6.5f, scene.spawner.delayForGameTwoLights);
        Engine.Step(2);
        Assert.Single(scene.Line);
        Engine.Step(4.9f);
        Assert.Single(scene.Line);
        Engine.Step(0.1f);
        Assert.Equal(2, scene.Line.Length);
    }

    [Fact]
    public void PauseFreezesRobotsAndLightsUntilResumed()
    {
        scene.ui.StartGameTwo();
        // The first PauseGame freezes the game, and nothing spawns or changes light for 30 s. The
        // second call resumes, and the light moves on 6.5 s after resuming.
        scene.ui.PauseGame();
        Assert.True(scene.game.isPaused);
        Engine.Step(30);
        Assert.Empty(scene.Line);
        Assert.Equal(0, LitLight);

        scene.ui.PauseGame();
        Engine.Step(2);
        Assert.Single(scene.Line);
        Engine.Step(4.5f);
        Assert.Equal(1, LitLight);
    }
}
