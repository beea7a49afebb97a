using UnityEngine;

namespace PixelCrushers.DialogueSystem.Examples {
	/// <summary>
	/// An simple example of a pickup item that has an alert message and sends a sequencer message.
	/// </summary>
	public class Pickup : MonoBehaviour {

		public string message;
				
		/// <summary>
		/// The alert shows the GameObject's name. message goes only to the sequencer. Destroying
		/// the object makes the pickup fire once.
		/// </summary>
		public void OnTriggerEnter(Collider other) {
			DialogueManager.ShowAlert("Got " + name);
			Sequencer.Message(message);
			Destroy(gameObject);
		}
		
	}

}
