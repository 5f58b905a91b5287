#!/usr/bin/env python3
"""Stand-in for the program's installer, which is not part of this code.

It marks a fresh install as the installer does: the string value Installed = "1" under the
current user's Software\\Synodex\\EnhancedCopy key, here in Mono's registry (files under
~/.mono/registry). On the next start swSerialKeyRegister turns that mark into the trial. It
writes no serial key and no trial start; once a trial has begun, running it again changes nothing.
"""
import os
import xml.etree.ElementTree as ET

folder = os.path.expanduser('~/.mono/registry/CurrentUser/software/synodex/enhancedcopy')
path = os.path.join(folder, 'values.xml')
os.makedirs(folder, exist_ok=True)
root = ET.parse(path).getroot() if os.path.exists(path) else ET.Element('values')
for value in root.findall("value[@name='Installed']"):
    root.remove(value)
ET.SubElement(root, 'value', name='Installed', type='string').text = '1'
ET.ElementTree(root).write(path)
