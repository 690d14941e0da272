/*
 * Declares which action a workflow step performs: load the next level or a screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public enum SMWorkflowActionType
{
    LoadNextLevel,
    LoadScreen,
}
