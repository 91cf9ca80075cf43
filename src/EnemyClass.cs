/*
 * Enemy animal; Start copies speed into defaultSpeed, alongside its poison and fear flags.
 */
using UnityEngine;

public class EnemyClass : BaseAnimalClass
{
    public bool roeFear;

    public int defaultSpeed;

    public bool posioned;
    public int posionTimer;

    //functions for class
    private void Start()
    {

        defaultSpeed = speed;
    }

}
