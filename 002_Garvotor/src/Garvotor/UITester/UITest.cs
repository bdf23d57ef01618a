/*
 * A serializable record of one test method. It stores the declaring type name, method name,
 * enabled flag and timeout, so it survives Unity serialization. Create builds one from a method
 * carrying UITestAttribute. TestMethod turns the stored names back into a MethodInfo when the
 * runner needs it.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Garvotor.UITester {

    [Serializable]
    public class UITest {

        [SerializeField]
        private bool enabled;
        [SerializeField]
        private string declaringTypeName;
        [SerializeField]
        private string methodName;
        [SerializeField]
        private float timeout;

        public UITest() {
        }
        public string Name {
            get {
                return this.methodName;
            }
        }

        public string Fixture {
            get {
                return this.declaringTypeName;
            }
        }

        public bool Enabled {
            get {
                return this.enabled;
            }
            set {
                this.enabled = value;
            }
        }

        public float Timeout {
            get {
                return this.timeout;
            }
        }

        /// <summary>
        /// Unity does not serialize this auto-property, so after deserialization it holds the
        /// enum's default value until it is set again.
        /// </summary>
        public RunState State {
            get;
            set;
        }

        /// <summary>
        /// The type is looked up only in the assembly named Assembly-CSharp. Each lookup that fails
        /// throws with the name that could not be found. GetMethod by name alone throws
        /// AmbiguousMatchException when several public methods share the name.
        /// </summary>
        public MethodInfo TestMethod {
            get {
                var ass = Assembly.Load("Assembly-CSharp");
                if (ass == null) {
                    throw new Exception("Main Assembly-CSharp cannot be found");
                }

                var type = ass.GetType(declaringTypeName);
                if (type == null) {
                    throw new Exception("Class [" + declaringTypeName + "] could not be found on main assembly");
                }

                var method = type.GetMethod(methodName);
                if (method == null) {
                    throw new Exception("Method [" + methodName + "] could not be found on [" + declaringTypeName + "]");
                }

                return method;
            }
        }

        public static UITest Create(MethodInfo method) {
            var test = new UITest();
            // The method must carry a UITestAttribute, since indexing the empty array throws
            // otherwise.
            var attr = method.GetCustomAttributes(typeof(UITestAttribute), false)[0] as UITestAttribute;
            test.State = RunState.Idle;
            test.Enabled = true;
            test.methodName = method.Name;
            test.declaringTypeName = method.DeclaringType.FullName;
            test.timeout = attr.Timeout;
            return test;
        }
    }
}
