/*
 * Declares serializable data holders with no behaviour: star colour flags, fuel stock and limit,
 * engine speeds, and a spaceship combining an engine and fuel with a travel target.
 */
using UnityEngine;

[System.Serializable]
public class StarColors {
	public bool red;
	public bool green;
	public bool blue;
}

[System.Serializable]
public class Fuel {
	public int units = 1000;
	public InputMachine bar;
	public int max = 1000;
	public float rechargeTime = 1f;
}

[System.Serializable]
public class Engine {
	public float speed = 100f;
	public float travelSpeed = 100f;
	public InputMachine power;
	public InputMachine starter;
}

[System.Serializable]
public class Spaceship {
	public GameObject travelDestination;
	public bool travelling;
	public Engine engine;
	public Fuel fuel;
	public float speedPerFuelUnit = 0.01f;
}

/// <summary>
/// Pairs the monitor's pan, rotate and find inputs with flags for finds in progress; Unity shows
/// and saves these nested in components.
/// </summary>
[System.Serializable]
public class MonitorControls {
	public InputMachine panX;
	public InputMachine panY;
	public InputMachine rotX;
	public InputMachine rotY;
	
	public InputMachine findSpaceship;
	public bool findingSpaceship;
	public InputMachine findTravelDestination;
	public bool findingTravelDestination;
}
