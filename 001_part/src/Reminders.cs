using UnityEngine;
using ns.elanmanager;

public class Reminders : MonoBehaviour {

	public bool test;

  ReminderDays rd;

  string title = "Chasing Pup";
  string[] messages = new string[]{
                              "Help babies find their dog!",
                              "Haven't seen you for a while... come and play!",
                              "There’s a reward waiting for you!"
                             };





	
	// Use this for initialization
	void Start () {
   rd = new ReminderDays();
   notifyAndroid();
	}
	

	private string getMessage(){

    int rand = UnityEngine.Random.Range(0, messages.Length);

    return messages[rand];

  }


  private void notifyAndroid(){

     ELANManager.CancelAllNotifications();

     if (PlayerPrefs.HasKey("notify-10min")){
       ELANManager.CancelLocalNotification(PlayerPrefs.GetInt("notify-10min"));//cancel one
     }

	if (test){//testingui rodysim notifikacija 10 minuciu
		 int id10Min =  ELANManager.SendNotification(title, getMessage(), rd.Get10Min() );
     PlayerPrefs.SetInt("notify-10min", id10Min); //set the id (int) of a new notification
	}

     if (PlayerPrefs.HasKey("notify-1h")){
       ELANManager.CancelLocalNotification(PlayerPrefs.GetInt("notify-1h"));//cancel one
     }

	     if (test){//testingui rodysim notifikacija po valandos
		     int id1Hour = ELANManager.SendNotification(title, getMessage(), rd.Get1Hour() );
		     PlayerPrefs.SetInt("notify-1h", id1Hour); //set the id (int) of a new notification
	     }

     if (PlayerPrefs.HasKey("notify-24h")){

       ELANManager.CancelLocalNotification(PlayerPrefs.GetInt("notify-24h"));//cancel one
     }

     int id24Hour = ELANManager.SendNotification(title, getMessage(), rd.get24hours() );
     PlayerPrefs.SetInt("notify-24h", id24Hour); //set the id (int) of a new notification

     if (PlayerPrefs.HasKey("notify-48h")){
       ELANManager.CancelLocalNotification(PlayerPrefs.GetInt("notify-48h"));//cancel one
     }

     int id48Hour = ELANManager.SendNotification(title, getMessage(), rd.get48hours() );
     PlayerPrefs.SetInt("notify-48h", id48Hour); //set the id (int) of a new notification


     if (PlayerPrefs.HasKey("notify-4d")){
       ELANManager.CancelLocalNotification(PlayerPrefs.GetInt("notify-4d"));//cancel one
     }

     int id4Days = ELANManager.SendNotification(title, getMessage(), rd.get4days() );
     PlayerPrefs.SetInt("notify-4d", id4Days); //set the id (int) of a new notification


    int idFriday = 0;

     for(int i=0; i< 10; i++){

       if (PlayerPrefs.HasKey("notify-f" + i)){

         ELANManager.CancelLocalNotification(PlayerPrefs.GetInt("notify-f" + i));//cancel one

      }

       idFriday = ELANManager.SendNotification(title, getMessage(), rd.getFriday(i+1) );
       if (idFriday > 0) {

         PlayerPrefs.SetInt("notify-f" + (i), idFriday); //set the id (int) of a new notification
       }


     }





   }


}
