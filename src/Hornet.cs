/*
 * Runs one enemy unit through a turn-driven state machine. Each frame, Update performs the work of
 * the current HornetStatus, and OnNewTurn makes the next Update switch to nextstatus. Go starts
 * the sequence READY, GO, MOVING: the unit slides from its base toward the target over
 * timeToArrive seconds. From ARRIVED, STEAL calls the grandparent Cell's DoEnemyWork, turns the
 * unit round and walks it back through RETURN to FINISHED and IDLE. isFirst makes each state's
 * entry work run once, and isReady is what IsReady reports to callers.
 */
using UnityEngine;

public class Hornet : MonoBehaviour
{
    public float timeToArrive;

    public enum HornetStatus
    {
        IDLE,
        READY,
        GO,
        MOVING,
        ENDMOVING,
        ARRIVED,
        STEAL,
        RETURN,
        ENDRETURNING,
        FINISHED
    }
    public HornetStatus status;
    public HornetStatus nextstatus;

    private Vector3 mBasePos;
    private Vector3 mTargetPos;

    Vector3 mStartPos;
    Vector3 mDelta;
    float mElapsed;
    Vector3 mEndPos;
    Quaternion mInitialRotation;
    bool newTurn = false;
    public bool isAttacking;
    bool isMoving;

    bool isFirst = true;
    bool isReady;
    void Start()
    {
        mBasePos = transform.localPosition;

        mStartPos = transform.localPosition;

        // The target is the parent-space origin at the base's own depth, so a base of (3,-2,-1)
        // gives a target of (0,0,-1).
        mTargetPos = Vector3.zero;
        mTargetPos.z = mBasePos.z;

        mInitialRotation = transform.rotation;

        status = HornetStatus.IDLE;
        nextstatus = HornetStatus.IDLE;
    }

    bool isReadyToContinue()
    {
        return isReady;
    }

    bool isFirstTime()
    {
        return(isFirst);
    }
    public bool IsAttacking()
    {
        return isAttacking;
    }
    /// <summary>
    /// Free means it is outside an attack sequence, so Go may be called.
    /// </summary>
    public bool isFree()
    {
        return (status == HornetStatus.IDLE || status == HornetStatus.FINISHED);
    }
    void Update()
    {
        switch(status)
        {
            case HornetStatus.IDLE:
                isAttacking = false;
                if(isFirstTime())
                {
                    // Unity stops calling Update on an inactive object, so the unit stays hidden
                    // here until Go reactivates it.
                    gameObject.SetActive(false); 
                    isReady = true;
                } 
                isFirst = false;
            break;
            
            case HornetStatus.READY:
                isAttacking = true;
                if(isFirstTime())
                {
                    nextstatus = HornetStatus.GO; 
                    isReady = true;
                    isMoving = false;
                    isFirst = false;
                } 
            break;
            
            case HornetStatus.GO: 
                isAttacking = true;
                if(isFirstTime())
                {
                    nextstatus = HornetStatus.MOVING;
                    isReady = true;
                    isMoving = true;
                    isFirst = false;
                } 
            break;

            // isMoving is set when GO is entered; once UpdateGoMovement clears it, the next frame
            // moves to ARRIVED without waiting for a new turn.
            case HornetStatus.MOVING: 
                isAttacking = true;
                if(isMoving)
                {
                    isReady = false;
                    UpdateGoMovement();
                    isFirst = false;
                }
                else
                {
                    isReady = true;
                    status = HornetStatus.ARRIVED;
                    nextstatus = status;   
                    isFirst = true;
                } 
            break;

            case HornetStatus.ARRIVED: 
                isAttacking = true;
                if(isFirstTime()) 
                {
                    nextstatus = HornetStatus.STEAL;
                    isReady = true;
                } 
                isFirst = false;
            break;

            case HornetStatus.STEAL: 
                isAttacking = true;
                // Unlike READY, GO and ARRIVED, this state leaves at once: Return resets the path
                // and status becomes RETURN in the same frame.
                if(isFirstTime()) 
                {
                    DoEnemyJob();
                    Return();
                    status = HornetStatus.RETURN;
                    nextstatus = status;
                    isFirst = true;
                    isReady = true;
                    isMoving = true;
                } 
            break;

            case HornetStatus.RETURN: 
                isAttacking = false; 
                if(isMoving)
                {
                    isReady = false;
                    UpdateReturnMovement();
                    isFirst = false;
                }
                else
                {
                    isReady = true;
                    status = HornetStatus.FINISHED;
                    nextstatus = status;  
                    isFirst = true;
                }
            break;

            case HornetStatus.FINISHED: 
                isAttacking = false;
                // Restoring mInitialRotation undoes Return's 180 degree turn. With isFirst still
                // true, the first IDLE frame then deactivates the object.
                if(isFirstTime())
                {
                    status = HornetStatus.IDLE;
                    nextstatus = status;
                    transform.rotation = mInitialRotation;
                    isReady = true;
                    isFirst = true;
                } 
                
            break;
        }

        // This applies the queued state at the end of the frame and sets isFirst so that state's
        // entry work runs. For states that set nextstatus equal to status, a new turn re-enters
        // the same state.
        if(newTurn)
        {
            status = nextstatus;
            newTurn = false;
            isReady = false;
            isFirst = true;
        }
    }

    public bool DoEnemyJob()
    {
       // The unit must sit two levels below an object carrying a Cell, or the chained lookup has
       // nothing to call.
       return(transform.parent.parent.GetComponent<Cell>().DoEnemyWork());
    }
    public void OnNewTurn()
    {
        newTurn = true;
    }

    public bool IsReady()
    {
        return isReady;
    }

    public void Go()
    {
        gameObject.SetActive(true);

        mStartPos = mBasePos;

        mEndPos = mTargetPos;

        transform.localPosition = mStartPos;

        // For base (3,-2,-1) and target (0,0,-1), mDelta is (-3,2,0).
        mDelta = mEndPos - mStartPos;
        mElapsed = 0f;

        transform.rotation = mInitialRotation;

        status = HornetStatus.READY;
        nextstatus = status;
        isReady = true;
        isFirst = true;
        isMoving = false;
    }

    public void Return()
    {
        gameObject.SetActive(true);

        // Swapping the endpoints reverses mDelta, so the same per-frame step walks the path
        // backwards.
        mStartPos = mTargetPos;
        mEndPos = mBasePos;

        transform.localPosition = mStartPos;

        mDelta = mEndPos - mStartPos;
        mElapsed = 0f;

        // Turning 180 degrees about z makes the unit face back toward its base.
        transform.Rotate(0, 0, 180);

    }

    protected void UpdateGoMovement()
    {
        Vector3 cachedposition = transform.localPosition;
        // The position is advanced by a share of mDelta rather than set from mElapsed. With
        // timeToArrive 2 at 60 frames per second, each step is mDelta/120, and the unit stops
        // within one step of mEndPos.
        cachedposition += mDelta * (Time.deltaTime / timeToArrive);
        mElapsed += Time.deltaTime;
        transform.localPosition = cachedposition;

        if(mElapsed >= timeToArrive)
        {
            nextstatus = HornetStatus.ARRIVED;
            
            isReady = false;
            isMoving = false;
        }
    }

    protected void UpdateReturnMovement()
    {
        Vector3 cachedposition = transform.localPosition;
        cachedposition += mDelta * (Time.deltaTime / timeToArrive);
        mElapsed += Time.deltaTime;
        transform.localPosition = cachedposition;

        if(mElapsed >= timeToArrive)
        {
            // Only nextstatus and isMoving change here; the RETURN case sees isMoving false on the
            // next frame and moves to FINISHED.
            nextstatus = HornetStatus.FINISHED;
            
            isReady = false;
            isMoving = false;
        }
    }
}
