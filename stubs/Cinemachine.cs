// Plain stand-in for Cinemachine (Unity's camera package): no camera is driven; the components keep
// the values the scripts set, and the target group its members.
using System.Linq;
using UnityEngine;

namespace Cinemachine
{
    public class NoiseSettings : ScriptableObject { }

    public class CinemachineGroupComposer : Behaviour
    {
        public float m_MaximumFOV = 60;
    }

    public class CinemachineBasicMultiChannelPerlin : Behaviour
    {
        public NoiseSettings m_NoiseProfile;
        public float m_AmplitudeGain = 1;
    }

    /// <summary>Holds the pipeline components that the host adds to its object.</summary>
    public class CinemachineVirtualCamera : Behaviour
    {
        public T GetCinemachineComponent<T>() where T : Behaviour => GetComponent<T>();
    }

    public class CinemachineTargetGroup : Behaviour
    {
        public struct Target
        {
            public Transform target;
            public float weight;
            public float radius;

            public override string ToString() => target ? target.name : "null";
        }

        // Adding and removing put a new array in place, so a loop over the old one is not disturbed.
        public Target[] m_Targets = new Target[0];

        public void AddMember(Transform t, float weight, float radius)
        {
            if (m_Targets.Any(m => m.target == t)) return;
            m_Targets = m_Targets.Append(new Target { target = t, weight = weight, radius = radius }).ToArray();
        }

        public void RemoveMember(Transform t)
        {
            int index = System.Array.FindIndex(m_Targets, m => m.target == t);
            if (index >= 0) m_Targets = m_Targets.Where((m, i) => i != index).ToArray();
        }
    }
}
