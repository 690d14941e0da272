/*
 * Rotates the object about its local Y axis while the left mouse button is dragged horizontally,
 * but only when the press started inside a viewport rectangle.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
    //鼠标点击的有限区域
    public float _MaxLength=0.6f;
    public float _MinLength;
    public float _MinHeight = 0.2f;
    public float _MaxHeight = 1.0f;

    //控制旋转的速度
    public int _Speed=500;
    private float _RotationY;

    private Vector2 _FirstPoint;
    private Vector2 _Point;
    private Vector2 _DropPoint;
   
    void Start()
    {
        // The angle is stored negated and applied negated, so the first frame keeps the model's
        // initial yaw.
        _RotationY = -transform.localEulerAngles.y;
    }

    // Update is called once per frame
    void Update()
    {
        //用鼠标x轴的变化情况，决定模型的旋转值
        if(Input.GetMouseButtonDown(0))
        {
            _FirstPoint =Camera.main.ScreenToViewportPoint(Input.mousePosition);
            _Point =Camera.main.ScreenToViewportPoint(Input.mousePosition);
        }
        //规定旋转的区域
        if (Input.GetMouseButton(0))
        {
            // Only the press point is tested, so a drag that leaves the rectangle keeps rotating.
            if(_FirstPoint.x<=_MaxLength && _FirstPoint.x>=_MinLength && _FirstPoint.y>=_MinHeight&&_FirstPoint.y<=_MaxHeight)
            {
                _DropPoint =Camera.main.ScreenToViewportPoint(Input.mousePosition);

                // A drag of 0.1 viewport widths times speed 500 adds 50 degrees. X and Z rotation
                // are forced to 0 each frame.
                _RotationY += (_DropPoint.x - _Point.x) * _Speed;
                transform.localRotation = Quaternion.Euler(0, -_RotationY, 0);
                _Point = _DropPoint;
            }

        }
    }
}
