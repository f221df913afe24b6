/*
 * Process-wide queue of Message objects reached through Instance, with Enqueue, Peek, Dequeue and
 * Contains each done under one lock. After each Enqueue the MessageAdded event is raised so that
 * listeners can read the queue.
 */
using System;
using System.Collections.Generic;

namespace Brimera.Objects
{
    public class DirectMessageManager
    {
        public static DirectMessageManager Instance = new DirectMessageManager();
        public event EventHandler MessageAdded;
        protected void NotifyMessageAdded()
        {
            if (MessageAdded != null)
            {
                MessageAdded(this, new EventArgs());
            }
        }

        private object lockObject = new object();
        private Queue<Message> ExecutingMessages = new Queue<Message>();
        /// <summary>
        /// The private constructor leaves Instance as the only way to reach the queue.
        /// </summary>
        private DirectMessageManager()
        {

        }

        public int Count
        {
            get
            {
                return this.ExecutingMessages.Count;
            }
        }
        public bool ExecutingMessageContains(Message message)
        {
            lock (this.lockObject)
            {
                return ExecutingMessages.Contains(message);
            }
        }
        public void Enqueue(Message message)
        {
            lock (this.lockObject)
            {
                this.ExecutingMessages.Enqueue(message);
            }
            // The event is raised after the lock is released, on the enqueuing thread, so another
            // consumer may already have taken the message before a handler runs.
            NotifyMessageAdded();
        }
        public Message Peek()
        {
            lock (this.lockObject)
            {
                // Queue<T>.Peek and Dequeue throw InvalidOperationException when the queue is
                // empty; no check is done here.
                return this.ExecutingMessages.Peek();
            }
        }

        public Message Dequeue()
        {
            lock (this.lockObject)
            {
                return this.ExecutingMessages.Dequeue();
            }
        }
    }
}
