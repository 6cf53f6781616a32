/*
 * Walking enemy that records its own pose on each play step and replays those poses backwards when
 * time is reversed. The overridden Play, Reverse, Stop, Skip and Reset hooks share timelineList:
 * Play and Skip append to it, Reverse consumes it from the end, and Reset empties it. Freeze and
 * Unfreeze pause and resume the AutoWalk, while the isFreezed and isReversed flags decide whether
 * Play records and when walking resumes.
 */
using UnityEngine;
using System.Collections.Generic;


public class PinkSlime : TimelineObjectBase {

    private Transform self;
    private Vector3 initialPosition;

    private bool isFreezed;
    /// <summary>
    /// Determines whether this instance is reversed.
    /// </summary>
    private bool isReversed;

    private List<EnemyTimelineData> timelineList;
    private AutoWalk autoWalk;

    private Animator animator;
    private float initialAnimationSpeed;

    // Use this for initialization
    public override void Awake () {
    	base.Awake();

        self = GetComponent<Transform>();

        timelineList = new List<EnemyTimelineData>();

        initialPosition = self.position;

        CircleCollider2D self2D = GetComponent<CircleCollider2D>();

        // Other objects tagged Enemy pass through this one: collisions between their
        // CircleCollider2D and this object's are ignored, skipping itself.
        GameObject[] targets = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject target in targets)
        {
            if (target == gameObject)
            {
                continue;
            }

            Physics2D.IgnoreCollision(self2D, target.GetComponent<CircleCollider2D>());
        }

        autoWalk = GetComponent<AutoWalk>();

        animator = GetComponent<Animator>();
        // (Control the speed of animator) speed property of animator
        initialAnimationSpeed = animator.speed;
	}

    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        if (self == null || autoWalk == null)
        {
            return;
        }

        // Animation halts while the timeline is stopping and otherwise returns to the speed
        // captured in Awake.
        if (SingletonBase<TimelineManager>.Instance.IsStatusStopping())
        {
            animator.speed = 0.0f;
        }
        else
        {
            animator.speed = initialAnimationSpeed;
        }

        TimelineManager.TimeStatus status = timeMgr.GetStatus();
        // Facing is corrected only in normal or forward time, so reverse playback keeps the scale
        // set from the records.
        if (status != TimelineManager.TimeStatus.NORMAL && status != TimelineManager.TimeStatus.FORWARD)
        {
            return;
        }
        // Keeps scale.x opposite in sign to walking speed: speed 2 with scale.x 1 flips x to -1.
        if ((autoWalk.speed > 0 && self.localScale.x > 0) || (autoWalk.speed < 0 && self.localScale.x < 0))
        {
            self.localScale = new Vector3(
                                 -self.localScale.x,
                                 self.localScale.y,
                                 self.localScale.z);
        }
	}

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.transform.tag == "Refrector")
        {
            autoWalk.Flip();
        }
    }

    public void ResetPosition()
    {
        self.position = initialPosition;
    }

  

    /// <summary>
    /// Freeze this instance.
    /// </summary>
    public void Freeze()
    {
        Stop();
        autoWalk.Stop();
        isFreezed = true;          // flag of freeze
    }

    /// <summary>
    /// Unfreeze this instance.
    /// </summary>
    public void Unfreeze()
    {
        autoWalk.Walk();
        isFreezed = false;
    }

    /// <summary>
    /// Records the position.
    /// </summary>
    protected virtual void RecordPosition()
    {
        float speed = autoWalk != null ? autoWalk.speed : 0;
        // A pose equal in position and rotation to the last record only raises that record's
        // count, so standing still costs one entry.
        EnemyTimelineData prevRecord = timelineList.Count > 0 ? timelineList[timelineList.Count-1] : null;
        int direction = transform.localScale.x > 0 ? 1 : -1;
        EnemyTimelineData record = EnemyTimelineData.Create(self, speed, direction);
        if (prevRecord != null && prevRecord.position == record.position && prevRecord.rotation == record.rotation)
        {
            prevRecord.IncreaseCount();  
        }
        else
        {
            timelineList.Add(record);
        }
    }

    protected override void Reset()
    {
    	timelineList.Clear();
        rigidbody2D.isKinematic = false;
    }

    protected override void Play()
    {
    	// The first Play after reversing resumes walking before recording again.
    	if (isReversed)
    	{
    		isReversed = false;
            Unfreeze();
    	}
        if (!isFreezed)
        {
        	rigidbody2D.isKinematic = false;
            RecordPosition();
        } 
    }

	protected override void Reverse()
    {
    	// Kinematic with zero velocity so physics can't move the body while recorded poses are
    	// applied.
    	rigidbody2D.isKinematic = true;
    	rigidbody2D.velocity = Vector2.zero;

        int endIndex = timelineList.Count - 1;
        if (endIndex < 0)
        {
            return;
        }

        EnemyTimelineData record = timelineList[endIndex];

        self.position = record.position;
        self.rotation = record.rotation;
        // Negates scale.x when its sign disagrees with the recorded direction: direction 1 and
        // scale.x -1 give a product below zero, so x becomes 1.
        self.localScale = new Vector3(
                              self.localScale.x * (record.direction * self.localScale.x < 0 ? -1 : 1),
                              self.localScale.y,
                              self.localScale.z);

        if (autoWalk != null)
        {
            autoWalk.speed = record.speed;
        }


        // The last record is removed only once DecreaseCount returns a value below zero; until
        // then the next Reverse applies it again.
        if (record.DecreaseCount() < 0)
        {
            timelineList.RemoveAt(endIndex);
        }
        isReversed = true;
    }

    protected override void Stop()
    {
    	rigidbody2D.isKinematic = true;
    }

    protected override void Skip()
    {
        rigidbody2D.isKinematic = false;
        // Unlike Play, Skip resumes physics and records even while frozen.
        RecordPosition();
    }

}
