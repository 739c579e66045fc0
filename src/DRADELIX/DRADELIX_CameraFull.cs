/*
 * Forces each listed camera to the aspect ratio widthF / heightF once at Start, whatever the
 * screen's own shape. With the defaults this is 640 / 1136, about 0.563.
 */
using UnityEngine;

namespace DRADELIX
{
    public class DRADELIX_CameraFull : MonoBehaviour 
    {
        //摄像机
        public Camera[] cameras;
        //摄像机原分辨率的宽高
        public float widthF=640, heightF=1136;

        void Start()
        {
            for (int i=0;i < cameras.Length ; i ++ )
            {
                // Unassigned array slots are skipped instead of throwing.
                if (cameras[i] != null)
                {
                    cameras[i].aspect = widthF / heightF; ;
                }
            }
        }
    }
}
