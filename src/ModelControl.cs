/*
 * Touch control for the attached model. A one-finger drag rotates it, or moves it when
 * Server.s_modeMode is set, and a two-finger pinch scales it between limits. OnEnable records the
 * local transform and OnDisable restores it, so changes last only while the component is enabled.
 * Pitch is clamped by tracking an accumulated angle, not by reading the transform.
 */
using UnityEngine;

public class ModelControl : MonoBehaviour {

    public bool _aFingerRotate = true;
    public bool _isScale = true;
    public bool _isMove = true;
    public bool _twoFingerRoatae = true;
    public int _xSpeed = 100;
    public int _ySpeed = 100;
    public int _zSpeed = 100;
    public Vector3 _scaleFactor = Vector3.one;
    public int _scaleLimit = 5;
    public float _Max_Scale = 10f;
    public float _Min_scale = 1.0f;
    public int _angelLimit = 50;
    public int _moveSensitive = 5;

    public bool _isRotateHori = true;

    public float _verticalMaxAngle = 50f;
    public float _vecticalMinAngle = -80f;

    /// <summary>
    /// Running total of pitch requested by RotateModel, compared against the vertical limits.
    /// </summary>
    private float m_VerticalAngleCount = 0f;

    private Vector2 m_from;

    private Vector2 m_to;

    /// <summary>
    /// Finger positions from the previous two-finger frame, used as the baseline for pinch
    /// distance.
    /// </summary>
    private Vector2 m_oPos1 = Vector2.one;
    private Vector2 m_oPos2 = Vector2.zero;

    private float m_angel;

    private float m_timeCountForMove = 0f; 

    private Vector3 initPosition;
    private Vector3 initRotation;
    private Vector3 initScale;

    /// <summary>
    /// Last accumulated pitch that lay inside the limits, restored when a drag would leave them.
    /// </summary>
    private float m_VerticalTempCount = 0f;
    // Use this for initialization

    void OnEnable()
    {
        initPosition = transform.localPosition;
        initRotation = transform.localRotation.eulerAngles;
        initScale = transform.localScale;
        // Both totals reset because OnDisable restored the original rotation, so pitch counting
        // starts again from zero.
        m_VerticalAngleCount = m_VerticalTempCount = 0f;
    }

    void OnDisable()
    {
        transform.localPosition = initPosition;
        transform.localRotation = Quaternion.Euler(initRotation);
        transform.localScale = initScale;
    }

    void Update () {
        if(Input.touchCount == 1)
        {
            // Only the Moved phase acts; began or stationary single touches do nothing.
            if(Input.GetTouch(0).phase == TouchPhase.Moved)
            {   
                if(Server.s_modeMode)
                {
                    SingleMoveModel();
                }
                else
                {
                    RotateModel();
                }            
            }
        }

        if (Input.touchCount > 1)
        {
            // When either finger lands, the baseline resets, so the first pinch step isn't
            // measured against stale positions.
            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
            {
                m_oPos1 = Input.GetTouch(0).position;
                m_oPos2 = Input.GetTouch(1).position;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                Vector2 oPos1 = Input.GetTouch(0).position;
                Vector2 oPos2 = Input.GetTouch(1).position;

                // Compares finger spacing last frame with now. For example, spacing 200 then 190
                // with _scaleLimit 5 gives case 1, a shrink.
                m_from = m_oPos2 - m_oPos1;
                m_to = oPos2 - oPos1;
                switch (IsEnLarge(m_from, m_to))
                {
                    case 1:
                        // Scale is compared on x only and before the step is applied, so one
                        // frame's change can take it just past the limit.
                        if (transform.localScale.x >= _Min_scale)
                        {
                            // The step scales with frame time: with _scaleFactor one at 60 fps,
                            // each axis changes by about 0.017 per frame.
                            transform.localScale -= _scaleFactor * Time.deltaTime;
                        }
                        break;
                    case 2:
                        if (transform.localScale.x <= _Max_Scale)
                        {
                            transform.localScale += _scaleFactor * Time.deltaTime;
                        }
                        break;
                    case 0:
                        break;
                }
               
                // Current positions become the baseline for the next frame.
                m_oPos1 = oPos1;
                m_oPos2 = oPos2;
            }
        }
    }

    void RotateModel()
    {
        if (_aFingerRotate)
        {
            // deltaPosition is the pixel movement of this touch since the last frame.
            Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition; 
            float deltaX = touchDeltaPosition.x;//水平移动量   
            float deltaY = touchDeltaPosition.y;       //垂直移动量

            // Server.s_isBack reverses the yaw direction; yaw is about world up, so it ignores the
            // current pitch.
            if (Server.s_isBack)
            {
                transform.Rotate(new Vector3(0, -deltaX * Time.deltaTime * _xSpeed, 0), Space.World);              
            }              
            else
            {
                transform.Rotate(new Vector3(0, deltaX * Time.deltaTime * _xSpeed, 0), Space.World);   
            }           

            // Example: deltaY 10, deltaTime 0.02 and _ySpeed 100 add 20 degrees.
            m_VerticalAngleCount += deltaY * Time.deltaTime * _ySpeed;
            // Local pitch is applied only while the new total lies strictly between -80 and 50,
            // the defaults.
            if(m_VerticalAngleCount > _vecticalMinAngle && m_VerticalAngleCount < _verticalMaxAngle)
            {
                transform.Rotate(new Vector3(deltaY * Time.deltaTime * _ySpeed, 0, 0), Space.Self);
            }          

            if(m_VerticalAngleCount > _vecticalMinAngle && m_VerticalAngleCount < _verticalMaxAngle)
            {
                m_VerticalTempCount = m_VerticalAngleCount;
            }
            else
            {
                // Out of range: the total rolls back to the last valid value, so a rejected drag
                // leaves no trace.
                m_VerticalAngleCount = m_VerticalTempCount;
            }     
        }
    }

    /// <summary>
    /// Returns 1 when the fingers moved closer by more than _scaleLimit pixels and 2 when they
    /// moved farther apart by more. It returns 0 otherwise, or whenever _isScale is off.
    /// </summary>
    int IsEnLarge(Vector2 from,Vector2 to)
    {
        float fromSqrt = Mathf.Sqrt(from.x * from.x + from.y * from.y); 
        float toSqrt = Mathf.Sqrt(to.x * to.x + to.y * to.y);

        if (_isScale)
        {
            if ((fromSqrt - toSqrt > _scaleLimit))
                return 1;
            if ((fromSqrt - toSqrt < -_scaleLimit))
                return 2;
            return 0;                    
        }
        return 0;
    }

    /// <summary>
    /// Signed angle in radians from the 2D cross product divided by both lengths; Asin keeps it
    /// between -pi/2 and pi/2.
    /// </summary>
    float GetVector2Angel(Vector2 from,Vector2 to)
    {
        float LineCross = from.x * to.y - to.x * from.y;

        float LineDistanceFrom = Mathf.Sqrt(from.x * from.x + from.y * from.y);
        float LineDistanceTo = Mathf.Sqrt(to.x * to.x + to.y * to.y);

        float angleY = Mathf.Asin(LineCross / (LineDistanceFrom * LineDistanceTo));

        return angleY;
    }

    void MoveModel()
    {
        //方式3
        if (_isMove)
        {
            Vector2 deltaPos1 = Input.GetTouch(0).deltaPosition;
            Vector2 deltaPos2 = Input.GetTouch(1).deltaPosition;

            // A positive product means both deltas share a sign. For example, x deltas 4 and 6
            // pass, while 4 and -6 pass only if the y deltas agree.
            if (deltaPos1.x * deltaPos2.x > 0 || deltaPos1.y * deltaPos2.y > 0)
            {
                // Pans by the average of both fingers' movement in the model's local plane.
                float deltaX = (deltaPos1.x + deltaPos2.x) / 2;
                float deltaY = (deltaPos1.y + deltaPos2.y) / 2;

                transform.Translate(deltaX * _moveSensitive * Time.deltaTime, deltaY * _moveSensitive * Time.deltaTime, 0, Space.Self);
            }

        }

    }

    void SingleMoveModel()
    {
        //方式3  
        Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
        float deltaX = touchDeltaPosition.x;//水平移动量   
        float deltaY = touchDeltaPosition.y;//垂直移动量 

        // Horizontal direction follows Server.s_isBack, and vertical is unchanged. Example: a 10
        // px delta with _moveSensitive 5 and deltaTime 0.02 moves 1 unit.
        if (Server.s_isBack)
        {
            transform.Translate(deltaX * _moveSensitive * Time.deltaTime, deltaY * _moveSensitive * Time.deltaTime, 0, Space.Self);
        }          
        else
        {
            transform.Translate(-deltaX * _moveSensitive * Time.deltaTime, deltaY * _moveSensitive * Time.deltaTime, 0, Space.Self);
        }         
    }
}
