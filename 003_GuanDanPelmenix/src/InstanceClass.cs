/*
 * Lazily creates one shared T per type argument on first Instance read.
 */
namespace GuanDanPelmenix
{
	public class InstanceClass<T> where T :new()
	{
		private static T m_inst;
		public static T Instance
		{
			get 
			{
				if (m_inst == null) m_inst = new T();
				return m_inst; 
			}
		}
	}
}
