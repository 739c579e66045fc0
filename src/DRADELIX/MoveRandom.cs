/*
 * Wanders an object across the ground plane. A frame countdown decides when to pick a new random
 * target within randomRadius of the origin, and a sphere cast ahead forces an earlier new target
 * when something is closer than changeDistance. Each frame the object turns toward the target and
 * moves to it at moveSpeed.
 */
using UnityEngine;

namespace DRADELIX
{
    public class MoveRandom : MonoBehaviour {

        public Vector3 targetPosition;
        public int timethink;

        public float moveSpeed = 3;

        public float changeDistance = 3;
        public float randomRadius = 200;

        private void Start() {

        }

        private void Update() {
            if (timethink <= 0) {
                //ai思考时间不够时 
                //设置ai的目标位置为一个随机的值 
                targetPosition = new Vector3(Random.Range(-randomRadius, randomRadius), 0, Random.Range(-randomRadius, randomRadius));
                // timethink counts frames, not seconds, so 100 to 499 frames lasts about 1.7 to
                // 8.3 seconds at 60 fps.
                timethink = Random.Range(100, 500);
            } else {
                //ai 思考时间减少 
                timethink--;
            }

            //射线检测当前ai前方是否操作换向距离 
            Ray ray1 = new Ray(transform.position, transform.forward);
            RaycastHit hitinfo;
            if (Physics.SphereCast(ray1, 0.5f, out hitinfo)) {
                if (hitinfo.distance < changeDistance) {
                    //超出换向距离后，让后直接换向，ai应该改变目标点 
                    //并且对ai进行思考控制 
                    targetPosition = transform.position + new Vector3(Random.Range(-randomRadius, randomRadius), 0, Random.Range(-randomRadius, randomRadius));
                    timethink = Random.Range(100, 500);
                }
            }

            //强制目标点的高度和当前物体的高度一样 
            targetPosition.y = transform.position.y;
            //ai转向目标点（朝向） 
            Quaternion cdir = Quaternion.LookRotation((targetPosition - transform.position).normalized);
            // Lerping by deltaTime times 5 turns a fraction of the remaining angle each frame, so
            // turning eases out rather than running at a fixed rate.
            transform.rotation = Quaternion.Lerp(transform.rotation, cdir, Time.deltaTime * 5);

            //前进 
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * moveSpeed);
        }
    }
}
