/*
 * Declares a MonoBehaviour that holds no fields or methods.
 */
using Core.Purchaser;
using DG.Tweening;
using UnityEngine;
using Core.CloudBackup;
using Core;


public class MultiplayerBotManager : MonoBehaviour
{
    
}
