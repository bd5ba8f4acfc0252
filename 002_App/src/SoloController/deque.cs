namespace SoloController
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides a client double ended queue
    /// </summary>
    [Serializable]
    public sealed class deque<_T> : LinkedList<_T> where _T : class
    {
        /// <summary>
        /// Initializes an empty instance of the deque class
        /// </summary>
        public deque() : base() { }

        /// <summary>
        /// Initializes a new instance of the deque class that contains elements
        /// copied from the specified collection
        /// </summary>
        /// <param name="collection">Copies elements from the <see cref="deque{_T}"/> collection</param>
        public deque(deque<_T> collection) : base(collection) { }

        /// <summary>
        /// Initializes a new instance of the deque class that contains elements
        /// copied from the specified collection
        /// </summary>
        /// <param name="collection">Copies elements from the collection</param>
        public deque(IEnumerable<_T> collection) : base(collection) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkedList{_T}"/> class that is serializable with the specified 
        /// <see cref="SerializationInfo"/> and <see cref="StreamingContext"/>.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected deque(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Gets the value from the first node in the deque
        /// </summary>
        public _T Front
        {
            // The class constraint lets an empty deque return null instead of throwing.
            get { return Count > 0 ? First.Value : null; }
        }

        /// <summary>
        /// Gets the value from the last node in the deque
        /// </summary>
        public _T Back
        {
            get { return Count > 0 ? Last.Value : null; }
        }

        /// <summary>
        /// Adds an item to the front of the deque
        /// </summary>
        /// <param name="item">Item to add to the front of the deque</param>
        public void PushFront(_T item)
        {
            // Each push wraps the item in a new node, so the same item can appear more than once
            // and null items are allowed.
            AddFirst(new LinkedListNode<_T>(item));
        }

        /// <summary>
        /// Adds an item to the back of the deque
        /// </summary>
        /// <param name="item">item to add to the back of the deque</param>
        public void PushBack(_T item)
        {
            AddLast(new LinkedListNode<_T>(item));
        }

        /// <summary>
        /// Removes an item from the front of the deque
        /// </summary>
        public void PopFront()
        {
            // Popping an empty deque does nothing, while LinkedList.RemoveFirst would throw.
            if (Count > 0) RemoveFirst();
        }

        /// <summary>
        /// Removes an item from the back of the deque
        /// </summary>
        public void PopBack()
        {
            if (Count > 0) RemoveLast();
        }
    }
}
