// Stands in for the A* Pathfinding Project's VersionedMonoBehaviour and UniqueComponent attribute.
using System;
using UnityEngine;

namespace Pathfinding
{
    public abstract class VersionedMonoBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class UniqueComponentAttribute : Attribute
    {
        public string tag;
    }
}
