/*
 * Tracks which tutorial steps a player has finished by keeping one PlayerPrefs key per step, with
 * the key name taken from TutorialStepMapper. A step counts as available while its key is absent,
 * and completing a step writes the key. Reset deletes the keys of every step in the map loaded at
 * construction.
 */
using Garvotor.Sylania.Tutorial.Domain;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft;
using Commons.Extensions;
using Garvotor.Sylania.Tutorial.Presentation;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Collections;

namespace Garvotor.Sylania.Tutorial
{
    public class UnityTutorialRepository : TutorialRepository
    {
        private readonly Map<TutorialStep, string> steps;

        public UnityTutorialRepository()
        {
            steps = TutorialStepMapper.GetSteps();
        }

        public bool StepAvailable(TutorialStep step)
        {
            // Only the presence of the key matters, because the stored value is never read.
            return !PlayerPrefs.HasKey(TutorialStepMapper.GetStepName(step));
        }

        public void StepCompleted(TutorialStep step)
        {
            PlayerPrefs.SetString(TutorialStepMapper.GetStepName(step), "1");
        }

        public IEnumerable<TutorialStep> FindAll()
        {
            return steps.Keys();
        }

        public void Reset()
        {
            steps.Keys().ForEach(step => PlayerPrefs.DeleteKey(TutorialStepMapper.GetStepName(step)));
        }
    }
}
