/*
 * Pairs a configuration item with X and Y coordinates, all fixed at construction.
 */
namespace App.Settings { using System;



public class ParameterPosition : IParameterLimit
{
    public ParameterPosition(ConfigItem parameter, double positionX, double positionY)
    {
        Parameter = parameter;
        PositionX = positionX;
        PositionY = positionY;
    }

    public ConfigItem Parameter { get; private set; }
    public double PositionX { get; private set; }
    public double PositionY { get; private set; }
}
}
