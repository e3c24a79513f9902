/*
 * Component that only carries an inspector-assignable list of GameObjects.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 列表更新监听类
/// </summary>
public class ListUpdateHelper : MonoBehaviour
{
    public List<GameObject> listGameObject;
}
