/*
 * Holds the geometries of a data source as a list looked up by integer id, starting with one
 * default entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Zalsatra.Core.Data
{
	[Serializable]
	public sealed class DataSourceGeometries
	{
		private readonly List<GeometryInfo> geometries = new List<GeometryInfo>();
		public DataSourceGeometries()
		{
			// A new GeometryInfo has id 0, so the list always starts with one entry of id 0.
			GeometryInfo item = new GeometryInfo();
			this.GetGeometries().Add(item);
		}
		public int GetCount()
		{
			return this.GetGeometries().Count();
		}
		public List<GeometryInfo> GetGeometries()
		{
			return this.geometries;
		}
		public void AddGeometry(GeometryInfo l)
		{
			// No check for an existing id, so duplicate ids can be added.
			this.GetGeometries().Add(l);
		}
		public bool HasGeometryWithId(int l)
		{
			int num = l;
			return this.GetGeometries().Exists((GeometryInfo r) => r.GetId() == num);
		}
		[IndexerName("Item")]
		public GeometryInfo this[int l]
		{
			// Returns the first entry with id l, or null when none matches.
			get
			{
				return Enumerable.FirstOrDefault<GeometryInfo>(this.GetGeometries(), (GeometryInfo r) => r.GetId() == l);
			}
		}
	}
}
