/*
 * Holds an integer id and a name for one geometry; a new instance has id 0 and no name.
 */
namespace Zalsatra.Core.Data
{
	public sealed class GeometryInfo
	{
		private int id;
		private string name;
		public GeometryInfo()
		{
		}
		public int GetId()
		{
			return this.id;
		}
		public void SetId(int l)
		{
			this.id = l;
		}
		public string GetName()
		{
			return this.name;
		}
		public void SetName(string l)
		{
			this.name = l;
		}
	}
}
