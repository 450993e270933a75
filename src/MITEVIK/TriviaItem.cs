using System;
using System.Collections.Generic;

namespace MITEVIK {
  /// <summary>
  /// One game show question read from the trivia XML, with the player's response once answered;
  /// kept in the saved data's gameshowHistory.
  /// </summary>
  [Serializable]
  public class TriviaItem {
    public string question;
    public string answer;
    public List<string> choices = new List<string>();
    public string fact;
    public string response;
    public bool isCorrect;
  }
}
