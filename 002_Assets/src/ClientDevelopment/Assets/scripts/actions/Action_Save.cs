/*
 * Triggers a save through the save-data service whenever it is activated.
 */
using UnityEngine;

public class Action_Save : GCAction 
{
   public Service_SaveData saveSvc = Service.get<Service_SaveData>();
   
   public override void activate()
   {
      saveSvc.save();    
   }
}
