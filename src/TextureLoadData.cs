/*
 * Holds a texture id to load, with an optional UITexture and an optional callback taking a bool;
 * constructors leave unset fields null.
 */
using UnityEngine;
using System;

public class TextureLoadData {
  public string id; public UITexture container; public Action<bool> complete;
  public TextureLoadData(string id) { this.id = id; }
  public TextureLoadData(string id, UITexture container) { this.id = id; this.container = container; }
  public TextureLoadData(string id, Action<bool> complete) { this.id = id; this.complete = complete; }
  public TextureLoadData(string id, UITexture container, Action<bool> complete) { this.id = id; this.container = container; this.complete = complete; }
}
