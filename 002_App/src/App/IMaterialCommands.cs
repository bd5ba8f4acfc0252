/*
 * Sets a material and reports the outcome through a MessageBuffer callback.
 */
using System;

namespace App
{
    public interface IMaterialCommands
    {
        void SetMaterial(SoloController.MaterialCode material, System.Action<MessageBuffer> callback);
    }
}
