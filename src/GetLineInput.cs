using UnityEngine;

public delegate Vector3 GetLineInput();
