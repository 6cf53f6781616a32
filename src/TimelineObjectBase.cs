/*
 * Base class for objects that react to the global time mode. Each FixedUpdate compares
 * TimelineManager's mode with the one seen on the last step. On a change it calls the old mode's
 * Finish hook and then the new mode's Init hook, and every step it calls the current mode's
 * handler: Play, Reverse, Stop or Skip. It also parents characters to the object while they stand
 * on it, so they ride along. When they step off, it hands them back to the GameManager's pausable
 * container.
 */
using UnityEngine;

public class TimelineObjectBase : MonoBehaviour {

	protected TimelineManager timeMgr;
	protected TimelineManager.TimeStatus lastStatus;
	
	public virtual void Awake()
	{
		this.timeMgr = TimelineManager.Instance;
		// Starting from NONE makes the first FixedUpdate count as a change, so the current mode's
		// Init hook runs once with no Finish hook before it.
		this.lastStatus = TimelineManager.TimeStatus.NONE;
	}
	
	public virtual void FixedUpdate()
	{
		TimelineManager.TimeStatus currentStatus = this.timeMgr.GetStatus();
		
		var isUpdated = !(currentStatus == this.lastStatus);
		if (isUpdated) {
			switch (this.lastStatus) {
			case TimelineManager.TimeStatus.NORMAL:
				this.FinishPlay();
				break;
			case TimelineManager.TimeStatus.REVERSE:
				this.FinishReverse();
				break;
			case TimelineManager.TimeStatus.STOP:
				this.FinishStop();
				break;
			case TimelineManager.TimeStatus.FORWARD:
                this.FinishSkip();
				break;
			}
		}
		
		// The Init hook runs before the handler in the same step: switching from NORMAL to REVERSE
		// calls FinishPlay, InitReverse, then Reverse.
		switch (currentStatus) {
		case TimelineManager.TimeStatus.NORMAL:
			if (isUpdated) {
				this.InitPlay();
			}
			this.Play();
			break;
		case TimelineManager.TimeStatus.REVERSE:
			if (isUpdated) {
				this.InitReverse();
			}
			this.Reverse();
			break;
		case TimelineManager.TimeStatus.STOP:
			if (isUpdated) {
				this.InitStop();
			}
			this.Stop();
			break;
		case TimelineManager.TimeStatus.FORWARD:
			if (isUpdated) {
				this.InitSkip();
			}
			this.Skip();
			break;
		}
		
		// Stored after dispatch so the next step compares against this one.
		this.lastStatus = currentStatus;
	}

	// ゲーム開始直後（タイムラインを操作する前）のタイムスタンプをセットする
	protected virtual void Reset()
	{
	}

	// 再生ボタンが押されたとき
	protected virtual void InitPlay()
	{
	}

	// 再生中
	protected virtual void Play()
	{
	}

	// 再生フレーム終了後
	protected virtual void FinishPlay()
	{
	}

	// 逆再生ボタンが押されたとき
	protected virtual void InitReverse()
	{
	}

	// 逆再生処理
	protected virtual void Reverse()
	{
	}

	// 逆再生フレーム終了後
	protected virtual void FinishReverse()
	{
	}

	// 停止ボタンが押されたとき
	protected virtual void InitStop()
	{
	}

	// 停止状態
	protected virtual void Stop()
	{
	}

	// 停止フレーム終了後
	protected virtual void FinishStop()
	{
	}

	// 早送りボタンが押されたとき
	protected virtual void InitSkip()
	{
	}
	
	// 早送り状態
	protected virtual void Skip()
	{
	}
	
	// 早送りフレーム終了後
	protected virtual void FinishSkip()
	{
	}
	
	// 当たり判定（Player）
	public virtual void OnCollisionEnter2D(Collision2D col)
	{
		// キャラがオブジェクトの上に置かれた時だけ親子になる
		if (this.CanAdopt(col)) {
			// As a child, the character follows this object's transform, including positions
			// restored while rewinding.
			col.transform.parent = gameObject.transform;
			return;
		}
	}

    public virtual void OnCollisionExit2D(Collision2D col) {
        // A character with no parent is left alone; tagged characters with a parent go to the
        // pausable container rather than staying under this object.
        if (col.transform.parent == null) {
            return;
        }

        // オブジェクトの上から下りた時に、タッグ指定しているオブジェクトなら
        // 親子関係を解消して止まったままにしておく
        if (col.transform.tag == "Player"
            || col.transform.tag == "PinkSlime"
            || col.transform.tag == "Enemy") {
            // 砲弾などは例外
            col.transform.parent = GameManager.Instance.GetPausableObjectParent();
        }
    }

	// 格納に適しているかどうかをチェックします
	protected virtual bool CanAdopt(Collision2D col)
	{
        // Falling rocks and enemies never carry riders.
        if (transform.tag == "FallingRock" || transform.tag == "Enemy") {
            return false;
        }

        if (col.transform.tag != "Player"
            && col.transform.tag != "PinkSlime" 
            && col.transform.tag != "Enemy") {
            return false;
        }

        // プレイヤーが乗っているかどうかを法線ベクトルで判定
        var point = col.contacts[0];
        // Only a first contact whose normal has a negative y counts as standing on top; a side hit
        // with y of 0 is rejected.
        if (point.normal.y >= 0) {
            return false;
        }

        // 落石でないものから落石時間中の落石へ乗った場合は格納しない
        // (停止タイムラインの場合は格納する)
        if (col.gameObject.transform.parent != GameManager.Instance.GetPausableObjectParent()) {
            // Only characters currently under the pausable container are adopted, so one already
            // riding another timeline object is not moved.
            return false;
        }

        return true;
	}
}
