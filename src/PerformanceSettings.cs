/*
 * Serializable settings groups holding a light shadow mode, a water mode, a camera rendering path,
 * and an Android quality level with a lowFPS value.
 */
using System;
using UnityEngine;

[Serializable]
public class PerfomanceLightSettings {
   public LightShadows shadows;
}

[Serializable]
public class PerfomanceWaterSettings {
   public Water.WaterMode waterMode;
}

[Serializable]
public class PerfomanceCameraSettings {
   public RenderingPath renderingPath;
}

[Serializable]
public class AndroidPerformanceSettings {
   public QualityLevel level = QualityLevel.Fast; 
   public float lowFPS = -1;
}
