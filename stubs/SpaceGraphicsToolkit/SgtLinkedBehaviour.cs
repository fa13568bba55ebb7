// Stand-in for Space Graphics Toolkit's SgtLinkedBehaviour: a base that keeps every enabled instance of T in a list.
using System.Collections.Generic;
using UnityEngine;

namespace SpaceGraphicsToolkit
{
    public abstract class SgtLinkedBehaviour<T> : MonoBehaviour where T : SgtLinkedBehaviour<T>
    {
        /// <summary>The enabled instances of T, in the order they were enabled.</summary>
        public static readonly LinkedList<T> Instances = new LinkedList<T>();

        protected virtual void OnEnable()
        {
            Instances.AddLast((T)this);
        }

        protected virtual void OnDisable()
        {
            for (LinkedListNode<T> node = Instances.First; node != null; node = node.Next)
            {
                if (ReferenceEquals(node.Value, this))
                {
                    Instances.Remove(node);
                    return;
                }
            }
        }
    }
}
