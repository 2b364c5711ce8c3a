using UnityEngine;

/// <summary>
/// Service_Variables is responsible for Setting and Getting variables. The player profile is used to store 
/// the variables.
/// </summary>
class Service_Variables : Service {
    public delegate void VarUpdateDelegate(string varname, int value);
    public VarUpdateDelegate varChanged;
    public Service_Variables() {
        
    }

    /// <summary>
    /// varChanged fires after the profile stores the value and receives the value passed in.
    /// </summary>
    public void set(string varName, int value) {
        myProfileManager.currentProfile.setVar(varName, value);
        if (varChanged != null) varChanged(varName, value);
    }

    public int get (string varName) {
        return myProfileManager.currentProfile.getVar(varName);
    }

    /// <summary>
    /// Reads back the stored value after setting it, so a variable at 4 becomes 5 and 5 is
    /// returned.
    /// </summary>
    public int increment(string varName) {
       set(varName, get(varName) + 1);  
       return get(varName);
    }

    public int decrement(string varName) {
        set(varName, get(varName) - 1);
        return get(varName);
	}
}
