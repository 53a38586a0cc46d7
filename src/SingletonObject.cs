/*
 * Creates one T on the first GetInst call and returns that same object afterwards.
 */
using System;

public class SingletonObject<T> where T:new()
{
	private static T m_Singleton = default (T);
	
	public static T GetInst()
	{
		if (m_Singleton == null)
		{
			m_Singleton = Activator.CreateInstance<T>();
		}
		return m_Singleton;
	}
}
