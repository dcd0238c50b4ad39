// Stands in for Cinemachine (namespace Cinemachine): the brain, virtual cameras, transposer body and target
// group hold their settings; no camera is moved or drawn.
using System;
using UnityEngine;

namespace Cinemachine
{
    [Serializable]
    public struct CinemachineBlendDefinition
    {
        public enum Style { Cut, EaseInOut, EaseIn, EaseOut, HardIn, HardOut, Linear, Custom }

        public Style m_Style;
        public float m_Time;

        public CinemachineBlendDefinition(Style style, float time) { m_Style = style; m_Time = time; }
    }

    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.EaseInOut, 2f);
    }

    public class CinemachineComponentBase : MonoBehaviour
    {
    }

    public class CinemachineTransposer : CinemachineComponentBase
    {
        public Vector3 m_FollowOffset = Vector3.back * 10f;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public int m_Priority = 10;
        public Transform m_Follow;
        public Transform m_LookAt;

        public int Priority { get => m_Priority; set => m_Priority = value; }
        public Transform Follow { get => m_Follow; set => m_Follow = value; }
        public Transform LookAt { get => m_LookAt; set => m_LookAt = value; }

        // Cinemachine keeps the pipeline components on a hidden child; the stand-in keeps them on the camera
        // itself and adds the asked one on first use, as a camera set up with that body would have it.
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            T c = GetComponent<T>();
            if (c == null) c = gameObject.AddComponent<T>();
            return c;
        }
    }

    public class CinemachineTargetGroup : MonoBehaviour
    {
        [Serializable]
        public struct Target
        {
            public Transform target;
            public float weight;
            public float radius;
        }

        public Target[] m_Targets = new Target[0];
    }
}
