// Stand-in for the Unity engine's built-in components and assets that the scripts use: NavMeshAgent (moves
// straight, no mesh), Animator (bools; a state "X" plays while the bool "isX" is set), colliders (spheres),
// Rigidbody, AudioSource, ParticleSystem, Material and Sprite (blank placeholders).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class NavMeshAgent : Component
    {
        public float speed;
        public float stoppingDistance;
        bool hasDestination, stopped;
        Vector3 target;

        public Vector3 destination
        {
            get { return target; }
            set { target = value; hasDestination = true; }
        }

        public float remainingDistance
        {
            get { return hasDestination ? Vector3.Distance(transform.position, target) : 0; }
        }

        /// <summary>
        /// Always returns true here; Unity's returns false when the destination cannot be set.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public void Stop()
        {
            stopped = true;
        }

        public void Resume()
        {
            stopped = false;
        }

        internal void Move(float deltaTime)
        {
            float left = remainingDistance;
            if (stopped || left <= stoppingDistance)
            {
                return;
            }
            float step = speed * deltaTime;
            transform.position = step >= left ? target : transform.position + (target - transform.position) * (step / left);
        }
    }

    public struct AnimatorStateInfo
    {
        internal Animator animator;

        public bool IsName(string state)
        {
            return animator.bools.TryGetValue("is" + state, out bool on) && on;
        }
    }

    public class Animator : Component
    {
        internal Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        /// <summary>
        /// The layer argument is ignored here, while Unity reads that layer's state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo { animator = this };
        }
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
    }

    /// <summary>
    /// Nothing here reads these fields, so a Rigidbody adds no gravity or motion, unlike Unity.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
    }

    public class AudioSource : Component
    {
        public bool mute;

        public void Play()
        {
            Console.WriteLine("sound: " + name);
        }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission;
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }
}
