/*
 * Keeps the BGM and looping sound effects in step with the timeline mode. Each frame, Update reads
 * TimelineManager's mode and retunes pitches: normal for NORMAL, speed-up for FORWARD and
 * slow-down for REVERSE. STOP gets the paused pitch plus the ticking clock loop. The BGM source is
 * chosen from the loaded level's name on Awake and after each level load. Looping effects are
 * registered by other objects through AddLoopingSE and retuned along with the BGM.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class TimelineSoundManager : SingletonMonoBehaviour<TimelineSoundManager> {

    [SerializeField]
    private float BGMSpeedUpPitch;

    [SerializeField]
    private float BGMSpeedDownPitch;

    [SerializeField]
    private float BGMPausedPitch;

    [SerializeField]
    private float BGMNormalPitch;

    /// <summary>
    /// The BGM source for the current level; it stays null until some level maps to a source, and
    /// every pitch change skips it while null.
    /// </summary>
    private AudioSource currentBgmAudioSource;

    [SerializeField]
    private AudioSource area1BgmAudioSource;

    [SerializeField]
    private AudioSource area2BgmAudioSource;

    [SerializeField]
    private AudioSource area3BgmAudioSource;

    [SerializeField]
    private AudioSource area4BgmAudioSource;

    [SerializeField]
    private AudioSource area5BgmAudioSource;

    [SerializeField]
    private AudioSource titleBgmAudioSource;

    [SerializeField]
    private AudioSource endingBgmAudioSource;

    [SerializeField]
    private AudioSource clockLoopAudioSource;

    /// <summary>
    /// Keyed by clip, so at most one source per clip is tracked.
    /// </summary>
    private Dictionary<AudioClip, AudioSource> loopingSEList;

	void Awake () {
        this.loopingSEList = new Dictionary<AudioClip, AudioSource>();
        this.ChangeCurrentBgm();
	}

    /// <summary>
    /// After a level load the BGM may switch, and the looping SE registry is emptied without
    /// stopping its sources.
    /// </summary>
    void OnLevelWasLoaded() {
        this.ChangeCurrentBgm();
        this.RemoveAllLoopingSE();
    }

	/// <summary>
	/// The clock loop is not stopped outside STOP, only held at pitch 0, and PlayClockLoopSE sets
	/// it back to pitch 1, so it picks up where it was.
	/// </summary>
	void Update () {
        var timelineStatus = TimelineManager.Instance.GetStatus();

        if (timelineStatus == TimelineManager.TimeStatus.NORMAL) {
            this.PauseClockLoopSE();
            this.PlayBGMNormally();
            this.PlayLoopingSENormally();
        } else if (timelineStatus == TimelineManager.TimeStatus.FORWARD) {
            this.PauseClockLoopSE();
            this.SpeedUpBGM();
            this.SpeedUpLoopingSE();
        } else if (timelineStatus == TimelineManager.TimeStatus.REVERSE) {
            this.PauseClockLoopSE();
            this.SpeedDownBGM();
            this.SpeedDownLoopingSE();
        } else if (timelineStatus == TimelineManager.TimeStatus.STOP) {
            this.PauseBGM();
            this.PlayClockLoopSE();
            this.PauseLoopingSE();
        }
	}

    private void ChangeCurrentBgm() {
        var audioSource = this.LevelNameToBgmAudioSource(Application.loadedLevelName);
        // The Empty level maps to null, so the previous BGM keeps playing unchanged.
        if (audioSource == null) {
            return;
        }

        audioSource.enabled = true;

        // Playback restarts only when the source actually changes, so moving between two stages of
        // the same area keeps the track running.
        if (this.currentBgmAudioSource == null) {
            audioSource.Play();
        } else if (this.currentBgmAudioSource != audioSource) {
            this.currentBgmAudioSource.Stop();
            audioSource.Play();
        }
        this.currentBgmAudioSource = audioSource;
    }

    private AudioSource LevelNameToBgmAudioSource(string levelName) {
        if (levelName == "Empty") {
            return null;
        }

        // These exact names are checked before the patterns, because "Stage0-0" would otherwise
        // match "Stage[01]" and get the area 1 track.
        if (levelName == "Title"
            || levelName == "StageMenu"
            || levelName == "Stage0-0") {
            return this.titleBgmAudioSource;
        }

        // IsMatch finds the pattern anywhere in the name: "Stage1-3" and "Stage0-2" give area 1,
        // while "Stage3-1" falls through to area 3.
        if (Regex.IsMatch(levelName, "Stage[01]")) {
            return this.area1BgmAudioSource;
        }

        if (Regex.IsMatch(levelName, "Stage2")) {
            return this.area2BgmAudioSource;
        }

        if (Regex.IsMatch(levelName, "Stage3")) {
            return this.area3BgmAudioSource;
        }

        if (Regex.IsMatch(levelName, "Stage4")) {
            return this.area4BgmAudioSource;
        }

        if (Regex.IsMatch(levelName, "Stage5")) {
            return this.area5BgmAudioSource;
        }

        if (levelName == "Ending") {
            return this.endingBgmAudioSource;
        }

        // デフォルトはステージ1
        Debug.LogWarning("unknown stage. bgm not found. levelName=" + levelName);
        // Any name not matched above falls back to the area 1 track and logs a warning.
        return this.area1BgmAudioSource;
    }

    private void ChangeAudioSourcePitch(AudioSource audio_source, float pitch) {
        // null -> no object
        if (audio_source == null || audio_source.pitch == pitch) {
            return;
        }

        audio_source.pitch = pitch;
    }

    public void SpeedUpBGM() {
        this.ChangeAudioSourcePitch(this.currentBgmAudioSource, this.BGMSpeedUpPitch);
    }

    public void SpeedDownBGM() {
        this.ChangeAudioSourcePitch(this.currentBgmAudioSource, this.BGMSpeedDownPitch);
    }

    public void PauseBGM() {
        // This pauses by pitch rather than with AudioSource.Pause, so the source keeps its playing
        // state and resumes when Update sets another pitch.
        this.ChangeAudioSourcePitch(this.currentBgmAudioSource, this.BGMPausedPitch);
    }

    public void PlayBGMNormally() {
        // Restarts the BGM if it has finished or was stopped; a level with no BGM has none to restart.
        if (this.currentBgmAudioSource != null && !this.currentBgmAudioSource.isPlaying) {
             this.currentBgmAudioSource.Play();
        }
        this.ChangeAudioSourcePitch(this.currentBgmAudioSource, this.BGMNormalPitch);
    }

    public void PlayClockLoopSE() {
        // Unlike the BGM, clockLoopAudioSource has no null check, so it must be assigned in the
        // inspector.
        if (!this.clockLoopAudioSource.isPlaying) {
            this.clockLoopAudioSource.Play();
        }
        this.ChangeAudioSourcePitch(this.clockLoopAudioSource, 1.0f);
    }

    public void PauseClockLoopSE() {
        this.ChangeAudioSourcePitch(this.clockLoopAudioSource, 0.0f);
    }

    /// <summary>
    /// シームレスSEリストに追加
    /// </summary>
    public void AddLoopingSE(AudioSource audio_source) {
        var clip = audio_source.clip;
        // A second source whose clip is already tracked is neither registered nor started.
        if (this.loopingSEList.ContainsKey(clip)) {
            return;
        }

        this.loopingSEList.Add(clip, audio_source);

        // Loop is forced and playback started here, so callers only hand over a configured source.
        audio_source.loop = true;
        audio_source.Play();
    }

    /// <summary>
    /// シームレスSEリストから削除
    /// </summary>
    public void RemoveLoopingSE(AudioSource audio_source) {
        var clip = audio_source.clip;

        AudioSource removedAudioSource;
        // The stored source for the clip is the one stopped, and it may differ from the one passed
        // in if both share a clip.
        if (this.loopingSEList.TryGetValue(clip, out removedAudioSource)) {
            removedAudioSource.Stop();
            this.loopingSEList.Remove(clip);
        }
    }

    /// <summary>
    /// シームレスSEリストから全て削除
    /// </summary>
    private void RemoveAllLoopingSE() {
        // Sources are dropped from tracking without being stopped, so they keep playing at their
        // last pitch.
        this.loopingSEList.Clear();
    }

    public void SpeedUpLoopingSE() {
        // Looping effects get the same pitch values as the BGM, so effects and music shift
        // together.
        foreach (var pair in this.loopingSEList) {
            this.ChangeAudioSourcePitch(pair.Value, this.BGMSpeedUpPitch);
        }
    }
    public void SpeedDownLoopingSE() {
        foreach (var pair in this.loopingSEList) {
            this.ChangeAudioSourcePitch(pair.Value, this.BGMSpeedDownPitch);
        }
    }
    public void PauseLoopingSE() {
        foreach (var pair in this.loopingSEList) {
            this.ChangeAudioSourcePitch(pair.Value, this.BGMPausedPitch);
        }
    }
    public void PlayLoopingSENormally() {
        foreach (var pair in this.loopingSEList) {
            this.ChangeAudioSourcePitch(pair.Value, this.BGMNormalPitch);
        }
    }
}
