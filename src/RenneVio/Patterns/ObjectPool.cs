using System.Collections.Generic;
using UnityEngine;

namespace RenneVio.Patterns
{
	/// <summary>
	/// Clones of a prefab, created count at a time under parent. A clone gets PreInit once when it
	/// is created, Init on every Pop and Release on every Push; types that are not IManagedObject
	/// are pooled without those calls. PopList holds the popped clones in pop order.
	/// </summary>
	public class ObjectPool<T> where T : Component
	{
		private T prefab;
		private string name;
		private Transform parent;
		private int overAllocate;
		private bool active;
		private bool worldPositionStays;
		private Queue<T> pool = new Queue<T>();

		public List<T> PopList { get; private set; }

		/// <param name="overAllocate">how many clones an empty pool creates on Pop</param>
		/// <param name="active">the active state a new clone keeps until it is popped</param>
		/// <param name="worldPositionStays">passed to SetParent when a clone is created</param>
		public ObjectPool(T prefab, string name, Transform parent, int count = 1, int overAllocate = 1, bool active = false, bool worldPositionStays = false)
		{
			this.prefab = prefab;
			this.name = name;
			this.parent = parent;
			this.overAllocate = overAllocate;
			this.active = active;
			this.worldPositionStays = worldPositionStays;
			PopList = new List<T>();
			Allocate(count);
		}

		private void Allocate(int count)
		{
			for (int i = 0; i < count; i++)
			{
				T obj = Object.Instantiate(prefab);
				obj.name = name;
				obj.transform.SetParent(parent, worldPositionStays);
				// Active while PreInit runs, so the clone's Awake has set up what PreInit uses.
				obj.gameObject.SetActive(true);
				IManagedObject managed = obj as IManagedObject;
				if (managed != null)
					managed.PreInit();
				obj.gameObject.SetActive(active);
				pool.Enqueue(obj);
			}
		}

		public T Pop()
		{
			if (pool.Count == 0)
				Allocate(overAllocate);

			T obj = pool.Dequeue();
			obj.gameObject.SetActive(true);
			PopList.Add(obj);
			IManagedObject managed = obj as IManagedObject;
			if (managed != null)
				managed.Init();
			return obj;
		}

		public void Push(T obj, bool active = false)
		{
			IManagedObject managed = obj as IManagedObject;
			if (managed != null)
				managed.Release();
			obj.gameObject.SetActive(active);
			PopList.Remove(obj);
			pool.Enqueue(obj);
		}

		public void PushAll(bool active = false)
		{
			foreach (T obj in PopList.ToArray())
				Push(obj, active);
		}
	}
}
