/*
 * Runs the goblin pressure timer for a puzzle: a countdown over one interval drives a bar, plays
 * an attack, and issues a roadblock penalty if the countdown runs out. Init splits the total time
 * by the point count and starts InitGoblin, which spawns the goblin, its particles and the themed
 * spear effect. The other methods depend on fields that InitGoblin sets only after it has waited
 * two frames. StartGoblinTimer begins a countdown, ResetGoblinTimer cancels the current one and
 * starts it again, and an expired countdown applies the penalty and restarts itself. Setting
 * gameFinished stops the loop and suppresses the penalty.
 */
using UnityEngine;
using System.Collections;
using UserInterface.System;

public class GoblinTimer : MonoBehaviour {
    private Puzzle _puzzle;
    private float _timerIntervals;
    private Coroutine _currentTimer;
    private Animator _goblinAnimation;
    public bool gameFinished = false;
    public CameraShake camerashake;
    private ParticleSystem roadblockCrumble;
    private ParticleSystem spearParticle;
    private ParticleSystem goblinFall;

    private RuntimeAnimatorController _controller;


    /// <summary>
    /// Initialize the specified goblin ui object. An extra function for structure.
    /// </summary>
    public void Init(float time, int points, Puzzle puzzle) {
        _puzzle = puzzle;
        // Each countdown lasts time/points seconds. For example, 60 seconds over 4 points gives
        // 15-second runs.
        _timerIntervals = time / points;

        StartCoroutine(InitGoblin());
    }

    public IEnumerator InitGoblin() {
        var goblin = Instantiate(ParseModule.AssetLibrary.Load<GameObject>("GameGoblin"));
        var particle = Instantiate(Resources.Load<GameObject>("RoadblockCrumble"));
        var fallParticle = Instantiate(Resources.Load<GameObject>("Particle FX/GoblinFall"));
        _controller = ParseModule.AssetLibrary.Load<RuntimeAnimatorController>("GoblinGame");
        // The spear lookup and all placement and animator setup below run only after two frames
        // have passed.
        yield return null;
        yield return null;
        Instantiate(Resources.Load<GameObject>("SpearSpin"));
        // The spear is fetched by its clone name through Find, not from the instance created on
        // the line above.
        var spearParticleMark = GameObject.Find("SpearSpin(Clone)");
        spearParticle = spearParticleMark.GetComponent<ParticleSystem>();
        Material spearMaterial = ParseModule.AssetLibrary.Load<Material>("SpearParticle");
        spearParticle.GetComponent<ParticleSystemRenderer>().material = spearMaterial;
        spearParticle.transform.GetChild(0).GetComponent<ParticleSystemRenderer>().material = spearMaterial;
        goblinFall = fallParticle.GetComponent<ParticleSystem>();


        particle.transform.position = new Vector3(0, 2.5f, 2);
        roadblockCrumble = particle.GetComponent<ParticleSystem>();
        
        var camScale = 0.65f;

        goblin.transform.localScale = new Vector3(camScale, camScale, camScale);
        //snap the goblin based on grid sizes

        var worldY = -2.57f;
        // Shifts the goblin by 0.25 units for each grid row fewer than 5. A GridSize.y of 5 keeps
        // -2.57, 4 gives -2.32 and 6 gives -2.82.
        worldY = (5 - Grid.GridSize.y) * 0.25f + worldY;


        var worldPoint = new Vector3(0, worldY, -3);
        goblin.transform.position = worldPoint;

        if (ThemeMediator.Current == ThemeMediator.Theme.Christmas) {
            spearParticleMark.transform.parent = GameObject.Find("Cane").transform;
        }
        else {
            spearParticleMark.transform.parent = GameObject.Find("Spear").transform;
        }

        // Parenting the effect to the themed weapon and zeroing its local position makes the
        // effect follow that weapon.
        spearParticleMark.transform.localPosition = Vector3.zero;
        if (ThemeMediator.Current == ThemeMediator.Theme.Christmas)
            _goblinAnimation = goblin.transform.Find("Goblin_Christmas(Clone)").GetComponent<Animator>();
        else
            _goblinAnimation = goblin.transform.Find("Goblin(Clone)").GetComponent<Animator>();
        _goblinAnimation.runtimeAnimatorController = _controller;
        _goblinAnimation.SetTrigger("idle");
        fallParticle.transform.position = new Vector3(goblin.transform.position.x, goblin.transform.position.y, goblin.transform.position.z + 2);
    }

    /// <summary>
    /// Starts the goblin timer
    /// This alters the goblin game ui
    /// </summary>
    public void StartGoblinTimer() {
        _currentTimer = StartCoroutine(GoblinTimerStart());
    }

    private IEnumerator GoblinTimerStart() {
        var s = UserInterface.System.StateMachine.State as GameState;
        var time = _timerIntervals;
        // The attack is timed to start 3.5 seconds before the bar empties. For a 10-second run,
        // the attack fires at 6.5 s, the spear effect after 8.2 s, and the bar empties at 10 s.
        var playTime = time - 3.5f; //3.5 seconds added to make transition smooth
        

        // When the interval is longer than the puzzle's lastTime, playTime becomes 0, and the
        // check below then turns that run into a laugh.
        if (time > _puzzle.lastTime) {
            playTime = 0;
        }

        // The index falls from 1 to 0 at 1/time per second and is passed to the goblin bar on each
        // frame.
        var rate = 1 / time;

        var index = 1.0f;
        //for trace times
        var traceTime = 0f;

        var triggered = false;
        var particleTriggered = false;

        // When fewer than 3.5 seconds are left before the attack point, which means any interval
        // under 7 seconds, the goblin only laughs. Both flags are set so that neither the attack
        // nor the spear effect fires.
        if (playTime < 3.5f) {
            _goblinAnimation.SetTrigger("laugh");
            triggered = true;
            particleTriggered = true;
        }

        // The loop ends when the bar empties or when gameFinished is set. In both cases the
        // penalty method is reached, and it returns early if the game is finished.
        while (index > 0 && !gameFinished) {

            index -= Time.deltaTime * rate;
            traceTime += Time.deltaTime;

            if (traceTime >= playTime && !triggered) {
                _goblinAnimation.SetTrigger("attack");
                AudioPool.Instance.PlayGoblinLaughSound();
                triggered = true;
            }
            if (traceTime > playTime + 1.7f && !particleTriggered) {
                spearParticle.Play();
                particleTriggered = true;
            }
            if (s != null) {
                s.UpdateGoblinBar(index);
            }
            yield return null;
        }

        ProcessGoblinPenalty();
    }

    /// <summary>
    /// Processes a penalty if the user failed to switch a piece during the goblin game timer
    /// </summary>
    private void ProcessGoblinPenalty() {
        if (gameFinished == true) {
            return;
        }

        roadblockCrumble.Play();
        AudioPool.Instance.PlaySound(Audio.GetClip("pathBreak"));
        StartCoroutine(ShakeCam());
        _puzzle.IssueRoadblockPenalty();
        _goblinAnimation.SetTrigger("idle");
        // Restarting the timer here repeats the cycle until ResetGoblinTimer, StopGoblinCoroutine
        // or gameFinished ends it.
        StartGoblinTimer();
        AudioPool.Instance.PlayGoblinLaughSound();
    }

    /// <summary>
    /// Shakes the camera during a lebowski moment.
    /// </summary>
    private IEnumerator ShakeCam() {
        // Ramps the shake up to 0.035 over 0.05 s, holds it for half a second, then ramps it down
        // over 0.05 s.
        camerashake.StartShake(.05f, .035f);
        //wait for time
        yield return new WaitForSeconds(.5f);
        //shut down
        camerashake.EndShake(.05f);
    }

    /// <summary>
    /// Resets the goblin attack and restarts the goblin timer
    /// </summary>
    public void ResetGoblinTimer() {
        _goblinAnimation.SetTrigger("idle");
        spearParticle.Clear();
        spearParticle.Stop();
        AudioPool.Instance.PlayGoblinPainSound();
        // The running countdown is stopped before a new one starts, so only one countdown updates
        // the bar at a time.
        StopCoroutine(_currentTimer);
        StartGoblinTimer();
    }

    public void StopGoblinCoroutine() {
        // The check allows a stop request before any timer has been started.
        if (_currentTimer != null) {
            StopCoroutine(_currentTimer);
        }
    }

    /// <summary>
    /// Triggered when the level is finished
    /// </summary>
    public void GoblinFall() {
        _goblinAnimation.SetTrigger("fall");
        goblinFall.Play();
        AudioPool.Instance.PlayGoblinDefeatSound();
        AudioPool.Instance.PlaySound(Audio.GetClip("logExplode"));
        AudioPool.Instance.PlayGoblinPainSound();
    }
}
