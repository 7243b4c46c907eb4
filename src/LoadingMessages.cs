/*
 * Shows shuffled, localized loading messages in one label and moves to the next one after a random
 * wait of 1.5 to 3 seconds, cycling for as long as the component runs coroutines.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class LoadingMessages : MonoBehaviour {
    
    [SerializeField] int m_messageCount;
    [SerializeField] UILabel m_labelMessage;
    
    private int mCurrentMessageID = 0;
    private List<string> mMessagesIDsToDisplay;
    
    void Start() {
        mMessagesIDsToDisplay = getLoadingMessages();
        
        StartCoroutine(changeMessage());
    }
    
    private List<string> getLoadingMessages() {
        List<string> messagesToDisplay = new List<string>();
        
        // Keys run from loader.loadingMessage.0 to m_messageCount - 1. m_messageCount must be at
        // least 1, or the first read of the list fails.
        for (int i = 0; i < m_messageCount; i++) {
            messagesToDisplay.Add(Localizer.Get("loader.loadingMessage." + i) + "...");
        }
        
        DiagnosticsHelper.ShuffleList(messagesToDisplay);
        
        return messagesToDisplay;
    }
    
    IEnumerator changeMessage() {
        m_labelMessage.text = mMessagesIDsToDisplay[mCurrentMessageID];
        
        mCurrentMessageID = (mCurrentMessageID + 1) % mMessagesIDsToDisplay.Count;
        
        yield return new WaitForSeconds(Random.Range(1.5f, 3.0f));
        
        // Each pass starts a new coroutine instead of looping, so the cycle runs until the object
        // is disabled or destroyed.
        StartCoroutine(changeMessage());
    }
}
