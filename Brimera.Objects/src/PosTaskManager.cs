/*
 * Runs a file-backed task queue for each category. Each static Instance is created during type
 * initialization and registers itself in All, and InitAll later gives every one the same base
 * directory. Each manager keeps an in-memory queue that mirrors the Pending folder, plus a list of
 * tasks being retried. Archive, Differ and Abord then move a task's file from Pending into
 * Archived, Deferred, Failed or Aborded. They never dequeue, so the caller must call Dequeue
 * separately. Enqueue works on a background task that waits until Init has set BaseDir. Every
 * change to the queue or the files happens under lockObject.
 */
using Brimera.ApplicationObjects;
using Brimera.Common;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Brimera.Objects;

public class PosTaskManager
{
	private object lockObject = new object();

	private Queue<PosTask> ExecutingTasks = new Queue<PosTask>();
	private List<PosTask> RetryingTasks = new List<PosTask>();


	/// <summary>
	/// Static fields initialize in textual order, so this must stay above the Instance fields: each
	/// constructor adds itself here, and a null list would throw.
	/// </summary>
	private static List<PosTaskManager> All = new List<PosTaskManager>();


	public static int GetAllExecutingTaskCount()
	{
		int result = 0;
		foreach (PosTaskManager ptm in All)
		{
			result += ptm.ExecutingTasksCount;
		}
		return result;
	}


	/// <summary>
	/// Syncs each manager's IsTaskExecuting with its queue length and returns true if any manager
	/// still has queued tasks.
	/// </summary>
	public static bool RefreshExecutingStatus()
	{
		bool NewValue = false;
		foreach (PosTaskManager ptm in All)
		{
			if (ptm.ExecutingTasksCount == 0)
			{
				ptm.IsTaskExecuting = false;
			}
			else
			{
				ptm.IsTaskExecuting = true;
				NewValue = true;
			}
		}
		return NewValue;
	}

	public static bool GetOverallExecutingStatus()
	{
		return GetAllExecutingTaskCount() > 0;
	}

	public static event EventHandler StaticTaskAdded;

	public event EventHandler TaskAdded;

	/// <summary>
	/// Both events fire only while the business context's PostWebData is true. Otherwise a new task
	/// is queued silently.
	/// </summary>
	protected void NotifyTaskAdded()
	{
		if (BusinessContext.Current.PostWebData)
		{
			TaskAdded?.Invoke(this, new EventArgs());
			StaticTaskAdded?.Invoke(this, new EventArgs());
		}
	}

	private PosTaskManager(string categoryDir)
	{
		CategoryDir = categoryDir;
		All.Add(this);
	}

	public string BaseDir { get; set; }

	public string CategoryDir { get; set; }

	public string DeferredDir => Path.Combine(BaseDir, CategoryDir, "Deferred");

	public string PendingDir => Path.Combine(BaseDir, CategoryDir, "Pending");

	public string ArchivedDir => Path.Combine(BaseDir, CategoryDir, "Archived");

	public string AbordedDir => Path.Combine(BaseDir, CategoryDir, "Aborded");

	public string FailedDir => Path.Combine(BaseDir, CategoryDir, "Failed");

	public string TempDir => Path.Combine(BaseDir, CategoryDir, "Temp");


	/// <summary>
	/// Gives each folder's name and file count in the order Pending, Archived, Deferred, Aborded,
	/// Failed, with Temp left out. DirectoryInfo.GetFiles throws on a missing folder, so call this
	/// after Init has created them.
	/// </summary>
	public List<Tuple<string, int>> GetTaskCounts()
	{
		return new List<Tuple<string, int>>() { GetTaskCount(PendingDir), GetTaskCount(ArchivedDir), GetTaskCount(DeferredDir), GetTaskCount(AbordedDir), GetTaskCount(FailedDir) };
	}

	private Tuple<string, int> GetTaskCount(string dir)
	{
		DirectoryInfo di = new DirectoryInfo(dir);
		return new Tuple<string, int>(di.Name, di.GetFiles().Length);
	}

	public static PosTaskManager InstanceCentralizerReceiptDocument = new PosTaskManager("CentralizerReceiptDocument");
	public static PosTaskManager InstanceReceiptDocument = new PosTaskManager("ReceiptDocument");
	public static PosTaskManager InstanceCartDocument = new PosTaskManager("CartDocument");
	public static PosTaskManager InstanceNetResto = new PosTaskManager("NetResto");
	public static PosTaskManager InstanceOrderDocument = new PosTaskManager("OrderDocument");

	public static PosTaskManager InstanceApiOrderDocument = new PosTaskManager("ApiOrderDocument");
	public static PosTaskManager InstanceApiProductEventDocument = new PosTaskManager("ApiProductEventDocument");
	public static PosTaskManager InstanceApiCartStatusDocument = new PosTaskManager("ApiCartStatusDocument");



	public static PosTaskManager InstanceApaleo = new PosTaskManager("Apaleo");
	public static PosTaskManager InstanceKillBills = new PosTaskManager("KillBills");
	public static PosTaskManager InstanceZenChef = new PosTaskManager("ZenChef");
	public static PosTaskManager InstanceSendToServer = new PosTaskManager("SendToServer");


	/// <summary>
	/// Files that deserialize to null are skipped. OrderBy is stable, so tasks with equal
	/// CreateDate keep their file listing order.
	/// </summary>
	public List<PosTask> GetPendingTasksFromDir()
	{
		string[] files = Directory.GetFiles(PendingDir);
		List<PosTask> items = new List<PosTask>();
		foreach (string file in files)
		{
			PosTask pt = PosTask.Deserialize(File.ReadAllText(file));

			if (pt != null)
				items.Add(pt);
		}
		return items.OrderBy(it => it.CreateDate).ToList();
	}

	/// <summary>
	/// Each task is written to Pending before its deferred file is deleted. A file that
	/// deserializes to null stays in Deferred.
	/// </summary>
	private void MoveDeferredTasksToPending()
	{
		foreach (string file in Directory.GetFiles(DeferredDir))
		{
			PosTask pt = PosTask.Deserialize(File.ReadAllText(file));
			if (pt != null)
			{
				this.PendingSave(pt);
				File.Delete(file);
			}
		}
	}

	/// <summary>
	/// BaseDir is set before taking the lock. This releases any Enqueue waiting in WaitInitialized,
	/// which then blocks on the lock until loading has finished.
	/// </summary>
	public void Init(string taskDir)
	{
		BaseDir = taskDir;
		lock (lockObject)
		{

			DirectoryServices.CreateIfDirectoryNotExists(PendingDir);
			DirectoryServices.CreateIfDirectoryNotExists(ArchivedDir);
			DirectoryServices.CreateIfDirectoryNotExists(FailedDir);
			DirectoryServices.CreateIfDirectoryNotExists(AbordedDir);
			DirectoryServices.CreateIfDirectoryNotExists(DeferredDir);
			DirectoryServices.CreateIfDirectoryNotExists(TempDir);

			// Clean
			Task.Factory.StartNew(() =>
			{
				// The cutoff is midnight two months back. A run on the 15th of a month at any hour
				// removes files created before midnight on the 15th two months earlier.
				DateTime limitDateTime = DateTime.Now;
				limitDateTime = limitDateTime.Date;
				CleanArchived(limitDateTime.AddMonths(-2));
			});


			// Runs inside the lock. PendingSave locks again, which is allowed because a C# lock is
			// reentrant on the same thread.
			MoveDeferredTasksToPending();
			foreach (PosTask task in GetPendingTasksFromDir())
			{
				// Skips any task whose PosTaskId is already queued, so a second Init does not
				// queue a task twice.
				if (ExecutingTasks.Where(it => it.PosTaskId == task.PosTaskId).FirstOrDefault() == null)
					ExecutingTasks.Enqueue(task);
			}
			if (ExecutingTasks.Count > 0)
				NotifyTaskAdded();
		}
	}

	public PosTask[] GetPendingTasks()
	{
		return this.ExecutingTasks.ToArray();
	}

	public int Count
	{
		get
		{
			return ExecutingTasks.Count;
		}
	}

	public bool ExecutingTransactionsContains(PosTask task)
	{
		lock (lockObject)
		{
			return ExecutingTasks.Contains(task);
		}
	}

	/// <summary>
	/// Returns at once, and the task is queued later on a worker thread, so a Peek right after the
	/// call may not see it.
	/// </summary>
	public void Enqueue(PosTask task)
	{
		Task.Factory.StartNew(() =>
		{
			WaitInitialized();
			lock (lockObject)
			{
				if (RetryingTasks.Contains(task))
				{
					RetryingTasks.Remove(task);
				}

				// A fresh task with a TaskUnicityCode replaces every queued or retrying task with
				// the same code, and those are aborted. The deferred file with the same overridden
				// name is also deleted.
				if (task.TryCount == 0)
				{
					List<PosTask> posTasks = ExecutingTasks.ToList();
					if (!string.IsNullOrEmpty(task.TaskUnicityCode))
					{
						foreach (PosTask item in posTasks.ToArray())
						{
							if (item.TaskUnicityCode == task.TaskUnicityCode)
							{
								posTasks.Remove(item);
								Abord(item);
							}
						}


						foreach (PosTask item in RetryingTasks.ToArray())
						{
							if (item.TaskUnicityCode == task.TaskUnicityCode)
							{
								RetryingTasks.Remove(item);
								Abord(item);
							}
						}



						string deferedPath = this.GetDeferredPath(task);
						if (File.Exists(deferedPath))
						{
							File.Delete(deferedPath);
						}
					}
					bool inserted = false;
					// Fresh tasks go ahead of retried ones but behind earlier fresh ones. For
					// example, [A(try 0), B(try 0), C(try 2)] becomes [A, B, new, C]. The queue is
					// then rebuilt from this list.
					for (int i = 0; i < posTasks.Count; i++)
					{
						if (posTasks[i].TryCount > 0)
						{
							posTasks.Insert(i, task);
							inserted = true;
							break;
						}
					}
					if (!inserted)
						posTasks.Add(task);
					ExecutingTasks = new Queue<PosTask>(posTasks);
				}
				else
				{
					ExecutingTasks.Enqueue(task);
				}
			}

			// The pending file is written after the lock is released, so it can land after the
			// task is already in the queue.
			this.InternalPendingSave(task);

			NotifyTaskAdded();
		});
	}

	/// <summary>
	/// Removes files created before the limit from Archived, Failed, Aborded and Temp. Pending and
	/// Deferred are never touched.
	/// </summary>
	public void CleanArchived(DateTime limitDateTime)
	{
		DirectoryInfo di;

		di = new DirectoryInfo(ArchivedDir);
		if (di.Exists)
			foreach (FileInfo fi in di.GetFiles())
			{
				if (fi.CreationTime < limitDateTime)
					fi.Delete();
			}

		di = new DirectoryInfo(FailedDir);
		if (di.Exists)
			foreach (FileInfo fi in di.GetFiles())
			{
				if (fi.CreationTime < limitDateTime)
					fi.Delete();
			}

		di = new DirectoryInfo(AbordedDir);
		if (di.Exists)
			foreach (FileInfo fi in di.GetFiles())
			{
				if (fi.CreationTime < limitDateTime)
					fi.Delete();
			}

		di = new DirectoryInfo(TempDir);
		if (di.Exists)
			foreach (FileInfo fi in di.GetFiles())
			{
				if (fi.CreationTime < limitDateTime)
					fi.Delete();
			}

	}

	/// <summary>
	/// Empties the same four folders regardless of file age.
	/// </summary>
	public void CleanArchived()
	{
		DirectoryServices.DeleteFiles(ArchivedDir);
		DirectoryServices.DeleteFiles(FailedDir);
		DirectoryServices.DeleteFiles(AbordedDir);
		DirectoryServices.DeleteFiles(TempDir);
	}

	/// <summary>
	/// Queue&lt;T&gt; throws InvalidOperationException when empty, and so do Peek and Dequeue.
	/// </summary>
	public PosTask Peek()
	{
		lock (lockObject)
		{
			return ExecutingTasks.Peek();
		}
	}

	public PosTask Dequeue()
	{
		lock (lockObject)
		{
			return ExecutingTasks.Dequeue();
		}
	}

	public string GetPendingPath(PosTask task)
	{
		return Path.Combine(PendingDir, task.GetFileName());
	}

	public string GetFailedPath(PosTask task)
	{
		return Path.Combine(FailedDir, task.GetFileName());
	}

	public string GetArchivedPath(PosTask task)
	{
		return Path.Combine(ArchivedDir, task.GetFileName());
	}

	public string GetAbordedPath(PosTask task)
	{
		return Path.Combine(AbordedDir, task.GetFileName());
	}

	/// <summary>
	/// Uses the overridden file name, so a later deferred task with the same name overwrites the
	/// earlier file.
	/// </summary>
	public string GetDeferredPath(PosTask task)
	{
		return Path.Combine(DeferredDir, task.GetOverridenFileName());
	}

	public PosTask Differ(PosTask task)
	{
		lock (lockObject)
		{
			File.WriteAllText(GetDeferredPath(task), task.ToString());
			if (File.Exists(GetPendingPath(task)))
				File.Delete(GetPendingPath(task));
			return task;
		}
	}

	/// <summary>
	/// Writes the aborted copy first, then deletes the pending file. After an IOException it waits
	/// 500 ms and tries once more, and a second failure is swallowed, which can leave the pending
	/// file in place.
	/// </summary>
	public PosTask Abord(PosTask task)
	{
		lock (lockObject)
		{
			File.WriteAllText(GetAbordedPath(task), task.ToString());
			if (File.Exists(GetPendingPath(task)))
			{
				try
				{
					File.Delete(GetPendingPath(task));
				}
				catch (IOException)
				{
					Thread.Sleep(500);
				}
			}
			if (File.Exists(GetPendingPath(task)))
			{
				try
				{
					File.Delete(GetPendingPath(task));
				}
				catch (IOException)
				{
				}
			}

			return task;
		}
	}

	/// <summary>
	/// Success goes to Archived. A failed deferrable task goes to Deferred, where the next Init
	/// puts it back in Pending. Any other failure goes to Failed.
	/// </summary>
	public PosTask Archive(PosTask task, bool result)
	{
		lock (lockObject)
		{
			if (result)
			{
				File.WriteAllText(GetArchivedPath(task), task.ToString());
				if (File.Exists(GetPendingPath(task)))
					File.Delete(GetPendingPath(task));
			}
			else
			{
				if (task.IsDeferrable)
				{
					File.WriteAllText(GetDeferredPath(task), task.ToString());
					if (File.Exists(GetPendingPath(task)))
						File.Delete(GetPendingPath(task));
				}
				else
				{
					File.WriteAllText(GetFailedPath(task), task.ToString());
					if (File.Exists(GetPendingPath(task)))
						File.Delete(GetPendingPath(task));
				}

			}
			return task;
		}
	}

	public bool IsTaskExecuting { get; set; }

	public int ExecutingTasksCount
	{
		get
		{
			lock (lockObject)
			{
				return this.ExecutingTasks.Count;
			}
		}
	}


	public PosTask PendingSave(PosTask task)
	{
		lock (lockObject)
		{
			return InternalPendingSave(task);
		}
	}

	/// <summary>
	/// Has no lock of its own, so callers either hold lockObject or accept a write outside it, as
	/// Enqueue does.
	/// </summary>
	private PosTask InternalPendingSave(PosTask task)
	{
		File.WriteAllText(GetPendingPath(task), task.ToString());
		return task;
	}

	public void AddToRetryingTasks(PosTask task)
	{
		lock (lockObject)
		{
			if (!RetryingTasks.Contains(task))
				RetryingTasks.Add(task);
		}
	}

	public void RemoveToRetryingTasks(PosTask task)
	{
		lock (lockObject)
		{
			if (RetryingTasks.Contains(task))
				RetryingTasks.Remove(task);
		}
	}

	public bool RetryingTasksContains(PosTask task)
	{
		return RetryingTasks.Contains(task);
	}

	/// <summary>
	/// Polls every 3.4 seconds until Init has set BaseDir, with no timeout.
	/// </summary>
	private void WaitInitialized()
	{
		while (string.IsNullOrEmpty(this.BaseDir))
		{
			Thread.Sleep(3400);
		}
	}

	public static void InitAll(string taskDir)
	{
		foreach (PosTaskManager taskManager in All)
		{
			taskManager.Init(taskDir);
		}
	}
}
