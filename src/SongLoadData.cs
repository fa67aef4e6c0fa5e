/*
 * Holds a song id to load, with an optional AudioSource and an optional callback taking a bool and
 * a string; constructors leave unset fields null.
 */
using UnityEngine;
using System;


public class SongLoadData {
  public string id; public AudioSource container; public Action<bool, string> complete;
  public SongLoadData(string id) { this.id = id; }
  public SongLoadData(string id, AudioSource container) { this.id = id; this.container = container; }
  public SongLoadData(string id, Action<bool, string> complete) { this.id = id; this.complete = complete; }
  public SongLoadData(string id, AudioSource container, Action<bool, string> complete) { this.id = id; this.container = container; this.complete = complete; }
}
