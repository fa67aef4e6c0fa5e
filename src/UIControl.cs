/*
 * Enums for registration steps, a QR-code login step, four button kinds and four container
 * directions.
 */
using UnityEngine;

public enum RegisterStep
{
    NONE = 0,
    SELECTSEX = 1,
    SCANCODE = 2,
    ACTIVE = 3,
}
public enum LoginSetp
{
    LoginQRCode = 1,
}
public enum ButtonType
{
    normalBtn = 0,
    smallKeyBoardBtn = 1, singalBtn = 2, RoomOrSongBtn = 3
}
public enum ContainerDir
{
    up = 0,
    down = 1,
    left = 2,
    right = 3
}
