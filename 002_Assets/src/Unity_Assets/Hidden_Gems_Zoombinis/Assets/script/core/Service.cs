/*
 * Keeps one lazily built instance of each Service subclass, stored both by type and by type name,
 * and relays scene changes, mouse moves and per-frame updates to every stored instance through
 * virtual hooks that subclasses override. An instance exists only after get<T>() has created it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Service
{
	public VoidEvent activated;
	public VoidEvent deactivated;
	
	public delegate void serviceEvent(Service service);
	
	public static event serviceEvent serviceActivated;
	public static event serviceEvent serviceDeactivated;
	
	public static Dictionary<System.Type, Service> serviceRegistry = new Dictionary<System.Type, Service>();
	public static Dictionary<string, Service> serviceIDLookup = new Dictionary<string, Service>();
	
	public bool isActive;
	
	/// <summary>
	/// Returns the cached instance for T, or creates and registers it on the first request; a
	/// creation failure is logged and rethrown.
	/// </summary>
	public static T get<T>() where T : Service
	{
		if (serviceRegistry.ContainsKey(typeof(T)))
		{
			return (T)serviceRegistry[typeof(T)];
		}
		
		T implementation = null;
		
		try
		{
			implementation = createNewService<T>();
		}
		catch(System.Exception e)
		{
			Debug.LogError("Failed to create service '" + typeof(T).ToString() + "'");
			throw e;
		}
		
		return implementation;
	}
	
	public static Service get(string serviceID)
	{
		// Keys in serviceIDLookup are type names, so get("Scripting") finds a class named
		// Service_Scripting declared outside any namespace, and only after
		// get<Service_Scripting>() has built it; otherwise the result is null.
		serviceID = "Service_" + serviceID;
		if (serviceIDLookup.ContainsKey(serviceID))
		{
			return serviceIDLookup[serviceID];
		}
		return null;
	}
	
	private static T createNewService<T>() where T : Service
	{
		// Needs a public parameterless constructor; Add would throw on a repeated type, which
		// get<T>() avoids by checking the registry first.
		T service = (T)System.Activator.CreateInstance(typeof(T));
		
		serviceRegistry.Add(typeof(T),service);
		serviceIDLookup.Add(typeof(T).ToString(), service);
		return service;
	}
	
	public static void notifySceneChange()
	{
		foreach(KeyValuePair<string,Service> serviceEntry in serviceIDLookup)
		{
			serviceEntry.Value.sceneChange();
		}
	}
	
	public static void notifyMouseMove(Point2D location)
	{
		foreach(KeyValuePair<string,Service> serviceEntry in serviceIDLookup)
		{
			serviceEntry.Value.mouseMove(location);
		}
	}
	
	public virtual void sceneChange()
	{
	}
	
	/// <summary>
	/// isActive is set before the static event and then the instance event are raised, so handlers
	/// already see the service as active.
	/// </summary>
	public virtual void activate()
	{
		this.isActive = true;
		if (serviceActivated != null)
		{
			serviceActivated(this);
		}
		if (this.activated != null)
		{
			this.activated();
		}
	}
	
	public virtual void deactivate()
	{
		this.isActive = false;
		if (serviceDeactivated != null)
		{
			serviceDeactivated(this);
		}
		if (this.deactivated != null)
		{
			this.deactivated();
		}
	}
	
	public virtual void mouseMove(Point2D location)
	{
	}
	
	public static void updateAll(float deltaTime)
	{
		foreach(KeyValuePair<System.Type,Service> serviceEntry in serviceRegistry)
		{
			serviceEntry.Value.update(deltaTime);
		}
	}
	
	public virtual void update(float deltaTime)
	{
	}
	
	public virtual void registerObject(object obj)
	{
	}
}
