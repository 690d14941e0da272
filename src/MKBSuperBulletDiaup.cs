/*
 * Carries a thrown player toward _TargetPos and lands it. Only the local player is moved, each
 * frame covering _Speed times deltaTime of the remaining gap. After the player reaches half the
 * target height, the target drops to y 0 and speed becomes 10 within 3 units. Within 0.1 the
 * player is grounded and the component removes itself.
 */
using UnityEngine;

public class MKBSuperBulletDiaup : MonoBehaviour
{

    public Vector3 _TargetPos;

    private float _Speed = 4;

    // Update is called once per frame
    void Update()
    {
        if (this.GetComponent<Player>()._Id == GameMag._Instant._Id)
        {
            transform.position = Vector3.Lerp(transform.position, _TargetPos, _Speed * Time.deltaTime);
        }
        else
        {
            _TargetPos.y = 0;
        }
        if (transform.position.y >= _TargetPos.y / 2)
        {
            _TargetPos.y = 0;
        }
        if (Vector3.Distance(transform.position, _TargetPos) <= 3)//设置到达这个位置的一半距离的时候速度加快
        {
            _Speed = 10;
        }
        if (Vector3.Distance(transform.position, _TargetPos) <= 0.1f)
        {
            transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            Destroy(this);
        }
    }

}
