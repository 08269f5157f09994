/*
 * Runs queued jobs on a fixed number of worker threads, passing each job to the JobWork event
 * handlers. Jobs are appended to a shared list under a lock. Run starts the workers and blocks
 * until they finish. Each worker keeps taking the oldest job until it finds the list empty.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace LORDELIX.JobPool
{
    public class CJobPool<T>
    {
        public delegate bool Delegate_JobWork(CJob<T> job);
        public event Delegate_JobWork JobWork;

        readonly object m_Lock = new object();

        private int m_iMaxThreadCount;
        private List<CJob<T>> m_JobList;
        private List<Thread> m_ThreadPool;
        private int m_iRemoved;	//dev-helper only

        public CJobPool(int iMaxThreadCount = 2)
        {
            m_iMaxThreadCount = iMaxThreadCount;
            m_JobList = new List<CJob<T>>();
        }

        public bool AddJob(T obj)
        {
            CJob<T> Job = new CJob<T>(obj);
            return AddJob(Job);
        }

        public bool AddJob(CJob<T> Job)
        {
            lock (m_Lock)
            {
                try { m_JobList.Add(Job); } catch (Exception) { }
            }

            return true;
        }

        /// <summary>
        /// Runs on each worker thread. The bool from JobWork is ignored, and the worker stops the
        /// first time the list is empty.
        /// </summary>
        private static void ThreadWorker(object Pool)
        {
            var JobPool = (CJobPool<T>)Pool;
            var Job = JobPool.GetNextJob();
            while (Job != null)
            {
                JobPool.JobWork(Job);
                Job = JobPool.GetNextJob();
            }
        }

        private CJob<T> GetNextJob()
        {
            CJob<T> Job = null;
            lock (m_Lock)
            {
                try {
                    if (m_JobList.Count == 0) return null;
                    // AddJob appends, so index 0 is the oldest job. Taking and removing it under
                    // the same lock means two workers never get the same job.
                    Job = m_JobList[0];
                    m_JobList.RemoveAt(0);
                    m_iRemoved++;
                } catch (Exception) {}
            }
            return Job;
        }

        public bool Run()
        {
            m_ThreadPool = new List<Thread>();
            for (int i = 0; i < m_iMaxThreadCount; i++)
            {
                var worker = new Thread(ThreadWorker);
                m_ThreadPool.Add(worker);
                worker.Start(this);
            }

            // Join makes Run return only after every worker has stopped.
            foreach (var tw in m_ThreadPool)
            {
                tw.Join();
            }

            return true;
        }



    }
}
