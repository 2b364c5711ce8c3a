/*
 * Declares a service type with only an empty constructor.
 */
using UnityEngine;

public class Service_Thought : Service {
    public Service_Thought() {
    }
}
